/*
 * Tree node that groups a CHome view's elements that are not layers, lets them be found by ID, and
 * sets its own expansion to suit the edit mode.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Soltemex.CHomeVisualEditor.Entities
{
    public class CHomeTemplateContainer : CHomeSupport
    {
        public CHomeTemplateContainer(string name, Form form)
            : base(name, form)
        {
            Children = new ObservableCollection<Element>();
            RegisterUndo("Children", Children, null);
        }

        /// <summary>
        /// Searches the list from start to end and returns the first child whose ID matches
        /// exactly, or null if none does.
        /// </summary>
        public Element this[string id]
        {
            get
            {
                foreach (var each in Children)
                {
                    if (id == each.ID)
                    {
                        return each;
                    }
                }
                return null;
            }
        }

        [Browsable(false)]
        public ObservableCollection<Element> Children { get; private set; }

        public void SetEditMode(EditMode editMode)
        {
            switch (editMode)
            {
                case EditMode.Design:
                    // Design sets IsExpanded to null rather than true, Preview collapses the node,
                    // and Source or any other mode leaves it as it was.
                    IsExpanded = null;
                    break;
                case EditMode.Preview:
                    IsExpanded = false;
                    break;
                case EditMode.Source:
                default:
                    break;
            }
        }
    }
}
