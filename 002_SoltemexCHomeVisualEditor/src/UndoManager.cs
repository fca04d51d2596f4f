/*
 * Undo and redo history for the editor. Changes reach it through static entry points and are
 * recorded on the static Current manager. A property change becomes a value unit, and an add or
 * remove on a registered collection becomes a list unit. Each new unit clears the redo stack.
 * Static flags switched by disposable tickets either stop recording, with nesting counted, or
 * gather every change into one bulk unit until the ticket is disposed. Undo and Redo replay units
 * under a stop ticket, so the changes they make are not recorded again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Soltemex.CHomeVisualEditor.Entities;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Reflection;

namespace Soltemex.CHomeVisualEditor
{
    public class UndoManager : NotifyPropertyChangedObject
    {
        /// <summary>
        /// Defaults to false, and only the disposal that brings the stop-ticket count to zero sets
        /// it true, so nothing is recorded before a StopUndo ticket (for example the one inside
        /// Undo) has been created and disposed.
        /// </summary>
        static bool _acceptRegister;
        static bool _bulkRegister = false;
        /// <summary>
        /// Tracks whether the open bulk ticket has already pushed its container unit; the next
        /// change checks it to decide between pushing a new container and merging into the top one.
        /// </summary>
        static bool _startedBulkRegister = false;
        /// <summary>
        /// Every manager made by Create is kept here; nothing in this class removes one.
        /// </summary>
        static Collection<UndoManager> _managers = new Collection<UndoManager>();

        bool _canUndo;
        bool _canRedo;

        Stack<UndoableUnit> _undoStack;
        Stack<UndoableUnit> _redoStack;

        #region Public properties
        /// <summary>
        /// All static registrations go to this manager, and a null value turns recording off.
        /// </summary>
        public static UndoManager Current { get; private set; }
        #endregion

        #region Public methods
        /// <summary>
        /// The new manager is not made current; SetCurrent must be called for it to receive
        /// changes.
        /// </summary>
        public static UndoManager Create()
        {
            UndoManager undoManager = new UndoManager();
            _managers.Add(undoManager);
            return undoManager;
        }

        public static void RegisterUndo(object host, string propertyName, object newValue, object oldValue)
        {
            // A collection value is never stored as a value change; it is only subscribed to.
            // Subscribing happens before the accept check, so collections can be hooked while
            // recording is off.
            if (newValue is INotifyCollectionChanged)
            {
                RegisterCollectionChanged(newValue as INotifyCollectionChanged);
                return;
            }

            if (!_acceptRegister)
            {
                return;
            }

            if (null == Current)
            {
                return;
            }

            Current.RegisterValueChange(host, propertyName, newValue, oldValue);
        }

        private static void RegisterCollectionChanged(INotifyCollectionChanged changeHost)
        {
            // Removing first and then adding keeps exactly one subscription when the same
            // collection is registered more than once.
            changeHost.CollectionChanged -= OnPropertyCollectionChanged;
            changeHost.CollectionChanged += OnPropertyCollectionChanged;
        }

        private static void OnPropertyCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_acceptRegister)
            {
                return;
            }

            if (null == Current)
            {
                return;
            }

            // Only Add and Remove are recorded. Replace and Move change the list without leaving an
            // undo unit. A Reset carries no items to restore, and the units recorded before it no
            // longer match the list, so it drops the history.
            if (NotifyCollectionChangedAction.Add == e.Action)
            {
                // The sender is used as an IList, so replaying these units depends on the
                // collection also implementing IList, as ObservableCollection does.
                Current.RegisterInsertItem(sender as IList, e.NewStartingIndex, e.NewItems);
            }
            else if (NotifyCollectionChangedAction.Remove == e.Action)
            {
                Current.RegisterRemoveItem(sender as IList, e.OldStartingIndex, e.OldItems);
            }
            else if (NotifyCollectionChangedAction.Reset == e.Action)
            {
                Current._undoStack.Clear();
                Current._redoStack.Clear();
                // An open bulk ticket pushes a new container for its next change.
                _startedBulkRegister = false;
                Current.UpdateUndoStatus();
            }
        }

        /// <summary>
        /// Use with using. Tickets nest through a shared count, so recording resumes only when the
        /// last one is disposed.
        /// </summary>
        public static IUndoRegisterTicket StopUndo()
        {
            return (new StopUndoRegisterTicket());
        }

        /// <summary>
        /// Bulk tickets are not counted, so disposing any bulk ticket ends bulk mode for all open
        /// ones.
        /// </summary>
        public static IUndoRegisterTicket StartBulkUndo()
        {
            return (new BulkUndoRegisterTicket());
        }

        /// <summary>
        /// Always returns true; passing null is accepted and stops all recording.
        /// </summary>
        public static bool SetCurrent(UndoManager undoManager)
        {
            Current = undoManager;
            return true;
        }
        #endregion

        /// <summary>
        /// Private, so managers are made only through Create.
        /// </summary>
        UndoManager()
        {
            _undoStack = new Stack<UndoableUnit>();
            _redoStack = new Stack<UndoableUnit>();
        }

        /// <summary>
        /// UpdateUndoStatus drives this from the stack counts; the setter raises a change only when
        /// the value actually flips.
        /// </summary>
        public bool CanUndo
        {
            get
            {
                return _canUndo;
            }

            set
            {
                if (value == _canUndo)
                    return;

                _canUndo = value;

                OnPropertyChanged(Util.GetPropertyName(MethodBase.GetCurrentMethod()));
            }
        }

        public bool CanRedo
        {
            get
            {
                return _canRedo;
            }

            set
            {
                if (value == _canRedo)
                    return;

                _canRedo = value;

                OnPropertyChanged(Util.GetPropertyName(MethodBase.GetCurrentMethod()));
            }
        }

        #region Private methods
        void RegisterValueChange(object host, string propertyName, object newValue, object oldValue)
        {
            // Consecutive changes to the same property of the same object, compared by reference,
            // fold into one unit that keeps the first old value. For example, Alpha set 1→0.5→0.2
            // undoes straight back to 1. In bulk mode the top is a BulkUndoUnit, so the cast fails
            // and Merge does the folding instead.
            if (_undoStack.Count > 0)
            {
                UpdateValueUnit lastUnit = _undoStack.Peek() as UpdateValueUnit;
                if (lastUnit != null
                    && lastUnit.Host == host
                    && lastUnit.PropertyName == propertyName)
                { 
                    // A folded edit is still a new change, so it drops the redo history too.
                    _redoStack.Clear();
                    lastUnit.NewValue = newValue;
                    UpdateUndoStatus();
                    return;
                }
            }

            var unit = new UpdateValueUnit()
            {
                Host = host,
                PropertyName = propertyName,
                OldValue = oldValue,
                NewValue = newValue,
            };

            DoRegister(unit);
        }

        void RegisterInsertItem(IList host, int startingIndex, IList insertedItems)
        {
            var unit = new InsertItemUnit()
            {
                CollectionHost = host,
                StartingIndex = startingIndex,
                Items = insertedItems,
            };

            DoRegister(unit);
        }

        void RegisterRemoveItem(IList collectionHost, int startingIndex, IList removedItems)
        {
            var unit = new RemoveItemUnit()
            {
                CollectionHost = collectionHost,
                StartingIndex = startingIndex,
                Items = removedItems,
            };

            DoRegister(unit);
        }

        void DoRegister(UndoableUnit unit)
        {
            // Any new change makes the redo history invalid.
            _redoStack.Clear();

            if (_bulkRegister)
            {
                BulkUndoUnit bulkUnit = null;
                if (!_startedBulkRegister)
                {
                    // The first change after a bulk ticket opens pushes a fresh container; later
                    // changes merge into whatever unit is on top.
                    _startedBulkRegister = true;
                    _undoStack.Push(new BulkUndoUnit());
                }

                bulkUnit = _undoStack.Peek() as BulkUndoUnit;
                bulkUnit.Merge(unit);
            }
            else
            {
                _undoStack.Push(unit);
            }

            UpdateUndoStatus();
        }

        void UpdateUndoStatus()
        {
            // Recomputing both flags after every stack change keeps bindings in step with the
            // stacks.
            CanUndo = _undoStack.Count > 0;
            CanRedo = _redoStack.Count > 0;
        }
        #endregion

        public void Undo()
        {
            UndoableUnit unit;

            // The stop ticket keeps the property sets and list edits made while replaying from
            // being recorded as new changes. An empty stack does nothing.
            using (StopUndo())
            {
                // Prevent redo changes not recorded

                if (_undoStack.Count > 0)
                {
                    unit = _undoStack.Pop();
                    unit.Undo();
                    _redoStack.Push(unit);
                    UpdateUndoStatus();
                }
            }
        }

        public void Redo()
        {
            UndoableUnit unit;

            using (StopUndo())
            {
                // Prevent undo changes not recorded

                if (_redoStack.Count > 0)
                {
                    unit = _redoStack.Pop();
                    unit.Redo();
                    // A redone unit goes back on the undo stack, so the same unit can move between
                    // the two stacks repeatedly.
                    _undoStack.Push(unit);
                    UpdateUndoStatus();
                }
            }
        }

        private abstract class UndoableUnit
        {
            public abstract void Undo();
            public abstract void Redo();
        }

        #region update value command implementation

        private class UpdateValueUnit : UndoableUnit
        {
            public object Host { get; set; }
            public string PropertyName { get; set; }
            public object OldValue { get; set; }
            public object NewValue { get; set; }

            public override void Undo()
            {
                // The property is found by name through reflection on the host's runtime type, so
                // PropertyName must name a public instance property with a setter.
                Host.GetType().GetProperty(PropertyName).SetValue(Host, OldValue, null);
            }

            public override void Redo()
            {
                Host.GetType().GetProperty(PropertyName).SetValue(Host, NewValue, null);
            }
        }

        #endregion

        #region Array command implementation

        private abstract class ArrayOperationUnit : UndoableUnit
        {
            public IList CollectionHost { get; set; }

            public IList Items { get; set; }

            public int StartingIndex { get; set; }
        }

        /// <summary>
        /// Undo removes at the same index once per inserted item, because each removal shifts the
        /// next one down. For example, two items inserted at index 3 are removed by calling
        /// RemoveAt(3) twice.
        /// </summary>
        private class InsertItemUnit : ArrayOperationUnit
        {
            #region IUndoableAction Members

            public override void Undo()
            {
                foreach (object item in Items)
                {
                    CollectionHost.RemoveAt(StartingIndex);
                }
            }

            public override void Redo()
            {
                int index = StartingIndex;
                foreach (object item in Items)
                {
                    CollectionHost.Insert(index, item);
                    index++;
                }
            }
            #endregion
        }

        /// <summary>
        /// Mirror of an insert: undo puts the removed items back at consecutive indices from the
        /// start, and redo removes them again at the start index.
        /// </summary>
        private class RemoveItemUnit : ArrayOperationUnit
        {
            #region IUndoableAction Members

            public override void Undo()
            {
                int index = StartingIndex;
                foreach (object item in Items)
                {
                    CollectionHost.Insert(index, item);
                    index++;
                }
            }

            public override void Redo()
            {
                foreach (object item in Items)
                {
                    CollectionHost.RemoveAt(StartingIndex);
                }
            }

            #endregion
        }

        #endregion

        #region Bulk
        private class BulkUndoUnit : UndoableUnit
        {
            /// <summary>
            /// Holds child units in the order they were recorded.
            /// </summary>
            Collection<UndoableUnit> _children;

            public BulkUndoUnit()
            {
                _children = new Collection<UndoableUnit>();
            }

            /// <summary>
            /// Children are undone in reverse order, so list edits that depend on one another
            /// find the indices they were recorded at.
            /// </summary>
            public override void Undo()
            {
                // Walks the children from last to first.
                for (int index = _children.Count - 1; index >= 0; index--)
                {
                    _children[index].Undo();
                }
            }

            public override void Redo()
            {
                // Redo replays the children in their recorded order.
                foreach (UndoableUnit child in _children)
                {
                    child.Redo();
                }
            }

            /// <summary>
            /// Merge modifications operated repeatedly to one unit, since we only concern the status before operated and after operated.
            /// Ignore which and how many times operation has been performed.
            /// </summary>
            public void Merge(UndoableUnit child)
            {
                // Only value units are merged; list units are always appended, because their
                // indices depend on the edits before them.
                bool merged = false;

                if (child is UpdateValueUnit)
                {
                    UpdateValueUnit currentUpdateUnit = child as UpdateValueUnit;
                    // Every child is searched, not only the last. So changes to A.x, then B.y,
                    // then A.x again leave two units, with A's new value updated in its first
                    // position.
                    foreach (UndoableUnit existingUnit in _children)
                    {
                        if (existingUnit is UpdateValueUnit)
                        {
                            UpdateValueUnit existingUpdateUnit = existingUnit as UpdateValueUnit;
                            if (existingUpdateUnit.Host == currentUpdateUnit.Host && existingUpdateUnit.PropertyName == currentUpdateUnit.PropertyName)
                            {
                                // don't change OldValue
                                existingUpdateUnit.NewValue = currentUpdateUnit.NewValue;
                                merged = true;
                                break;
                            }
                        }
                    }
                }

                if (!merged)
                {
                    _children.Add(child);
                }
            }
        }

        /// <summary>
        /// Each ticket resets the started flag, so changes made under it get their own container
        /// unit on the undo stack.
        /// </summary>
        private class BulkUndoRegisterTicket : IUndoRegisterTicket
        {
            public BulkUndoRegisterTicket()
            {
                _bulkRegister = true;
                _startedBulkRegister = false;
            }

            public void Dispose()
            {
                _bulkRegister = false;
                _startedBulkRegister = false;
            }
        }
        #endregion

        #region Stop
        private class StopUndoRegisterTicket : IUndoRegisterTicket
        {
            /// <summary>
            /// Shared by every stop ticket of every manager; recording stays off while it is above
            /// zero.
            /// </summary>
            static int _ticketCount = 0;

            public StopUndoRegisterTicket()
            {
                _ticketCount++;
                _acceptRegister = false;
            }

            public void Dispose()
            {
                _ticketCount--;
                // Only the disposal that brings the count back to zero turns recording back on.
                if (0 == _ticketCount)
                {
                    _acceptRegister = true;
                }
            }
        }

        /// <summary>
        /// A marker type so that callers can put any ticket in a using block.
        /// </summary>
        public interface IUndoRegisterTicket : IDisposable
        {
        }

        #endregion
    }

}
