/*
 * Empty base class for property grid items that only inherits change notification.
 */
namespace Soltemex.CHomeVisualEditor.PropertyGrid
{
    public abstract class GridItemBase : NotifyPropertyChangedObject
    {
    }
}
