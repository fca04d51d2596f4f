using System.ComponentModel;
using System.Globalization;

namespace Soltemex.CHomeVisualEditor.PropertyGrid
{
    /// <summary>
    /// One property of one component. Value reads and writes through the property descriptor, so a
    /// grid edit goes through the entity's own setter and records undo.
    /// </summary>
    public class PropertyItem : GridItemBase
    {
        private object _component;
        private PropertyDescriptor _descriptor;

        public PropertyItem(object component, PropertyDescriptor descriptor)
        {
            _component = component;
            _descriptor = descriptor;

            // A change made elsewhere, an undo for example, is passed on to whatever shows Value.
            INotifyPropertyChanged notifier = component as INotifyPropertyChanged;
            if (null != notifier)
            {
                notifier.PropertyChanged += OnComponentPropertyChanged;
            }
        }

        /// <summary>
        /// The descriptor's name, for example "Width".
        /// </summary>
        public string Name
        {
            get { return _descriptor.Name; }
        }

        /// <summary>
        /// A value of another type than the property's, such as the text of a text box, goes
        /// through the property's type converter first.
        /// </summary>
        public object Value
        {
            get { return _descriptor.GetValue(_component); }
            set
            {
                object converted = value;
                if (null != value && !_descriptor.PropertyType.IsInstanceOfType(value))
                {
                    converted = _descriptor.Converter.ConvertFrom(null, CultureInfo.CurrentCulture, value);
                }
                _descriptor.SetValue(_component, converted);
            }
        }

        private void OnComponentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == Name)
            {
                OnPropertyChanged("Value");
            }
        }
    }
}
