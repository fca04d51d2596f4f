/*
 * Lets the brushes category be told apart from other categories by its type.
 */
namespace Soltemex.CHomeVisualEditor.PropertyGrid
{
    public class BrushesCategoryItem : CategoryItem
    {
        public BrushesCategoryItem(string name) : base(name) { }
        public BrushesCategoryItem(string name, bool expanded) : base(name, expanded) { }
    }
}
