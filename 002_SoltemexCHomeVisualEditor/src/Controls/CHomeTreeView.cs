using System.Windows;
using System.Windows.Controls;

namespace Soltemex.CHomeVisualEditor.Controls
{
    /// <summary>
    /// Tree of the design surface. Its item containers are CHomeTreeViewItems at the top level too,
    /// each bound to its element's position and size.
    /// </summary>
    public class CHomeTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new CHomeTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is CHomeTreeViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            CHomeTreeViewItem.BindToElement(element as CHomeTreeViewItem, item);
        }
    }
}
