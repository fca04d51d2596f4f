/*
 * Checks that categories resolve through SRCategory, and that a PropertyItem edit converts its
 * text, runs the entity setter and undoes with a change notice each way.
 */
using System.ComponentModel;
using Soltemex.CHomeVisualEditor.Entities;
using Soltemex.CHomeVisualEditor.PropertyGrid;
using Xunit;

namespace Soltemex.CHomeVisualEditor.Tests
{
    /// <summary>
    /// GridItemContainer itself holds a WPF control, which Mono cannot load, so its rows are made
    /// here from the same descriptors it reads.
    /// </summary>
    public class PropertyGridTests
    {
        [Fact]
        public void ARowEditsItsEntityUndoablyUnderItsLocalizedCategory()
        {
            Text time = Layouts.Time(Layouts.Open());
            UndoManager manager = UndoManager.Create();
            // A fresh current manager keeps edits from other tests out of this Undo.
            UndoManager.SetCurrent(manager);
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(time);

            Assert.Equal("Layout", properties["Width"].Category);
            Assert.Equal("Text", properties["FontSize"].Category);
            Assert.Equal("Event", TypeDescriptor.GetProperties(typeof(Layer))["OnAction"].Category);

            PropertyItem width = new PropertyItem(time, properties["Width"]);
            int changes = 0;
            width.PropertyChanged += (s, e) => changes += e.PropertyName == "Value" ? 1 : 0;

            // The string 12 goes through Width's type converter because it is not of the
            // property's type.
            width.Value = "12";
            Assert.Equal(12, time.Width);

            manager.Undo();
            Assert.Equal(0d, width.Value);
            // Width had no attribute, so undo returns it to 0; one Value notice came from the edit
            // and one from the undo.
            Assert.Equal(2, changes);
        }
    }
}
