using System;
using System.ComponentModel;

namespace Soltemex.CHomeVisualEditor
{
    /// <summary>
    /// A property category whose shown name comes from Lang as "Category_" + name, for example
    /// "Layout" from Category_Layout. A name Lang does not hold, such as "Event", stays as it is.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    internal class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category)
            : base(category)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            // Null tells CategoryAttribute to keep the plain name.
            return SR.GetString("Category_" + value);
        }
    }
}
