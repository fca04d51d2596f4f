/*
 * An entry that owns a list of layers and sits inside a container. Selecting it tells that
 * container, which then leaves it as the only expanded entry among its siblings.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Soltemex.CHomeVisualEditor.Entities
{
    public class CHomeItem : CHomeSupport
    {
        private CHomeItemContainer _container;

        public CHomeItem(CHomeItemContainer container, string name, Form form)
            : base(name, form)
        {
            _container = container;
            
            Children = new ObservableCollection<Layer>();

            // Registering the collection ties its adds and removes to the undo history instead of
            // recording a value change.
            RegisterUndo("Children", Children, null);
        }

        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;

                if (value)
                {
                    // Only a true selection notifies the container; clearing the selection leaves
                    // expansion states as they are.
                    _container.NotifySelected(this);
                }
            }
        }

        [Browsable(false)]
        public ObservableCollection<Layer> Children { get; private set; }
    }
}
