/*
 * One-way binding converter that shows localized names for property-grid entries.
 */
using System;
using System.Windows.Data;

namespace Soltemex.CHomeVisualEditor.PropertyGrid
{
    public class LocalizeConverter : IValueConverter
    {
        const string PROPERTY_PREFIX = "Property_";

        #region IValueConverter Members

        /// <summary>
        /// Looks up 'Property_' plus the value, so 'Loop' gives the key 'Property_Loop'. A missing
        /// or empty translation falls back to the original string, and a non-string value yields
        /// null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string localized = SR.GetString(PROPERTY_PREFIX + (value as string));

            if (!string.IsNullOrEmpty(localized))
            {
                return localized;
            }
            else
                return value as string;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
