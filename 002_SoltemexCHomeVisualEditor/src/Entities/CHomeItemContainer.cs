/*
 * Groups items and keeps their expanded states consistent. The edit mode sets a baseline state for
 * every child, and a selection reported by a child expands that child and collapses all the
 * others.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Soltemex.CHomeVisualEditor.Entities
{
    public class CHomeItemContainer : CHomeSupport
    {
        public CHomeItemContainer(string name, Form form)
            : base(name, form)
        {
            Children = new ObservableCollection<CHomeItem>();
            
            RegisterUndo("Children", Children, null);
        }

        [Browsable(false)]
        public ObservableCollection<CHomeItem> Children { get; private set; }


        public void SetEditMode(EditMode editMode)
        {
            switch (editMode)
            {
                // Design mode sets every child to null, the third state of the nullable flag, so
                // no child is forced open or shut.
                case EditMode.Design:
                    foreach (var item in Children)
                    {
                        item.IsExpanded = null;
                    }
                    break;
                // Preview collapses all children and then opens only the first; with no children
                // nothing is opened.
                case EditMode.Preview:
                    foreach (var item in Children)
                    {
                        item.IsExpanded = false;
                    }
                    if (Children.Count > 0)
                    {
                        Children[0].IsExpanded = true;
                    }
                    break;
                // Source mode leaves every child's expanded state untouched.
                case EditMode.Source:
                    break;
            }
        }

        public void NotifySelected(CHomeItem selectedItem)
        {
            // The selected item is expanded even if it is not in Children, and the loop then
            // collapses every listed item except it, compared by reference.
            selectedItem.IsExpanded = true;
            foreach (var item in Children)
            {
                if (item == selectedItem)
                {
                    continue;
                }

                item.IsExpanded = false;
            }
        }
    }
}
