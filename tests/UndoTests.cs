/*
 * Exercises the undo history through the layout entities. Each test opens a form, installs a fresh
 * manager as current, edits entities directly and then drives Undo and Redo on that manager. Edits
 * are recorded into whichever manager is current, so Current is called before the edits under
 * test.
 */
using Soltemex.CHomeVisualEditor.Entities;
using Xunit;

namespace Soltemex.CHomeVisualEditor.Tests
{
    public class UndoTests
    {
        /// <summary>
        /// Creates a manager and makes it current, so that later property and list edits in the
        /// test are recorded into it.
        /// </summary>
        private static UndoManager Current()
        {
            UndoManager manager = UndoManager.Create();
            UndoManager.SetCurrent(manager);
            return manager;
        }

        [Fact]
        public void RepeatedEditsOfOnePropertyUndoInOneStepAndRedo()
        {
            Form form = Layouts.Open();
            UndoManager manager = Current();
            Text time = Layouts.Time(form);

            time.Value = "13:00";
            time.Value = "14:00";
            Assert.True(manager.CanUndo);

            manager.Undo();
            // Both edits folded into one unit holding the value from before the first edit, so a
            // single Undo restores 12:00 and leaves nothing more to undo.
            Assert.Equal("12:00", time.Value);
            Assert.False(manager.CanUndo);
            Assert.True(manager.CanRedo);

            manager.Redo();
            Assert.Equal("14:00", time.Value);

            // An edit that folds into the unit left on top after undo still drops the redo history.
            time.Left = 3;
            // The units are now Value 12:00 to 14:00, Left 0 to 3, and Value 14:00 to 15:00. The
            // two undos leave only the first Value unit on top, which the 16:00 edit then extends.
            time.Value = "15:00";
            manager.Undo();
            manager.Undo();
            time.Value = "16:00";
            Assert.False(manager.CanRedo);
            manager.Redo();
            // Redo does nothing, so Left keeps the 0 it got back from the second Undo.
            Assert.Equal(0, time.Left);
        }

        [Fact]
        public void InsertAndRemoveOfChildrenAreUndone()
        {
            Form form = Layouts.Open();
            UndoManager manager = Current();
            Layer clock = Layouts.HomeItems(form).Children[0].Children[0];
            Text time = Layouts.Time(form);

            clock.Children.Add(new Image() { ID = "NEW_IMAGE" });
            clock.Children.Remove(time);
            Assert.Equal(new[] { "NEW_IMAGE" }, System.Linq.Enumerable.Select(clock.Children, e => e.ID));

            manager.Undo();
            manager.Undo();
            // Undo runs in reverse order: the first call restores Time and the second takes
            // NEW_IMAGE out.
            Assert.Equal(new[] { "Time" }, System.Linq.Enumerable.Select(clock.Children, e => e.ID));

            manager.Redo();
            // Redo replays only the Add, which appends after the restored Time, hence index 1.
            Assert.Equal("NEW_IMAGE", clock.Children[1].ID);

            // A cleared list carries no items to restore, so the history recorded on it is dropped.
            clock.Children.Clear();
            Assert.False(manager.CanUndo);
            manager.Undo();
            Assert.Empty(clock.Children);
        }

        [Fact]
        public void ABulkStepUndoesAllItsChangesAtOnceAndANewEditDropsRedo()
        {
            Form form = Layouts.Open();
            UndoManager manager = Current();
            Text time = Layouts.Time(form);
            TextStage stage = time.TextStage[0];

            // Every change inside the using scope, property and list alike, becomes one step that
            // Undo reverts together.
            using (UndoManager.StartBulkUndo())
            {
                time.Left = 5;
                time.Top = 6;
                time.Left = 7;
                time.TextStage.Add(new TextStage());
                time.TextStage.RemoveAt(0);
            }

            manager.Undo();
            // Left went 0, 5, 7 within the step, and undo returns the value from before the scope
            // rather than the intermediate 5.
            Assert.Equal(0, time.Left);
            Assert.Equal(0, time.Top);
            // The removed stage instance itself is put back, not a copy, and the added stage is
            // gone.
            Assert.Same(stage, Assert.Single(time.TextStage));
            Assert.False(manager.CanUndo);

            time.Width = 10;
            Assert.False(manager.CanRedo);
        }

        [Fact]
        public void ChangesWhileLoadingOrInAnotherDocumentStayOutOfTheHistory()
        {
            Form form = Layouts.Open();
            UndoManager first = Current();
            Text time = Layouts.Time(form);

            // Changes made within this scope apply to the entity but are not recorded.
            using (UndoManager.StopUndo())
            {
                time.Value = "loading";
            }
            Assert.False(first.CanUndo);

            // Installing a second manager sends later edits to it, and the first keeps nothing
            // from them.
            UndoManager second = Current();
            time.Value = "edited";
            Assert.False(first.CanUndo);
            second.Undo();
            // Undo on the second manager reverts only its own edit, back to the unrecorded value.
            Assert.Equal("loading", time.Value);
        }
    }
}
