/*
 * Base class that implements INotifyPropertyChanged for the editor's model objects.
 */
using System.ComponentModel;

namespace Soltemex.CHomeVisualEditor
{
    [System.Serializable]
    public abstract class NotifyPropertyChangedObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Explicit event accessors let the backing delegate be marked NonSerialized, so binary
        /// serialization skips subscribers. Synchronized makes add and remove lock on the instance.
        /// </summary>
        [System.NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _propertyChanged = (PropertyChangedEventHandler) System.Delegate.Combine(_propertyChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _propertyChanged = (PropertyChangedEventHandler) System.Delegate.Remove(_propertyChanged, value);
            }
        }

        /// <summary>
        /// Raises nothing when no handler is attached; derived classes may override it.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (null != _propertyChanged)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
