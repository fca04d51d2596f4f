using System.ComponentModel;

namespace Soltemex.CHomeVisualEditor
{
    /// <summary>
    /// Marked serializable so an element tree can be copied or stored with binary serialization.
    /// The handler field below is excluded, so subscribers are not carried along.
    /// </summary>
    [System.Serializable]
    public abstract class NotifyPropertyChangedObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the combined subscriber list. It is not serialized, so a deserialized copy starts
        /// with no listeners.
        /// </summary>
        [System.NonSerialized]
        private PropertyChangedEventHandler m;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks on the instance, so adding and removing subscribers from
            // different threads cannot lose a handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m = (PropertyChangedEventHandler) System.Delegate.Combine(m, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m = (PropertyChangedEventHandler) System.Delegate.Remove(m, value);
            }
        }

        /// <summary>
        /// With no subscribers this does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (null != m)
            {
                m(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
