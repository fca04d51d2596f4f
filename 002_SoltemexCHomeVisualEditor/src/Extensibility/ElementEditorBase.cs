/*
 * Base class for element editors that act as their own DataTemplateSelector. Subclasses supply a
 * name, a target type, a resource dictionary URI and a template key, and TemplateSelector hands
 * back the instance itself.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Soltemex.CHomeVisualEditor.Extensibility
{
    public abstract class ElementEditorBase : DataTemplateSelector, IElementEditor
    {
        public abstract string EditorName
        {
            get;
        }

        public abstract Type TargetType
        {
            get;
        }

        public DataTemplateSelector TemplateSelector
        {
            get { return this; }
        }

        /// <summary>
        /// Each call loads a new ResourceDictionary from EditorResourceUri. If the key does not
        /// yield a DataTemplate, the base selector's result is used, which is null for a plain
        /// DataTemplateSelector.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate t = new ResourceDictionary()
            {
                Source = EditorResourceUri
            }[EditorTemplateKey] as DataTemplate;

            if (null == t)
            {
                t = base.SelectTemplate(item, container);
            }

            return t;
        }

        protected abstract string EditorTemplateKey
        {
            get;
        }

        protected abstract Uri EditorResourceUri
        {
            get;
        }
    }


}
