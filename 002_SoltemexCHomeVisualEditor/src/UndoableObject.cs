/*
 * Base for model objects whose property changes are both announced and recorded for undo.
 */
namespace Soltemex.CHomeVisualEditor
{
    [System.Serializable]
    public abstract class UndoableObject : NotifyPropertyChangedObject
    {
        protected virtual void RegisterUndo(string propertyName, object newValue, object oldValue)
        {
            // The base call skips any override of OnPropertyChanged. Listeners are told before
            // UndoManager records the change.
            base.OnPropertyChanged(propertyName);

            UndoManager.RegisterUndo(this, propertyName, newValue, oldValue);
        }
    }
}
