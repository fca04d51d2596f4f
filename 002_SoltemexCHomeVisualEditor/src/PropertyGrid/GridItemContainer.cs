/*
 * Builds the list of items the property grid shows for one component. The owner constructor reads
 * the component's properties through TypeDescriptor, filtered by the given options, and skips
 * those that are not browsable. It then either groups them under category nodes or lists them
 * flat, and sorts the top level. The parameterless constructor gives an empty list, which category
 * items fill item by item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;

namespace Soltemex.CHomeVisualEditor.PropertyGrid
{
    public class GridItemContainer : GridItemBase
    {
        private object _component;
        private bool _categorized = false;
        private PropertyGrid _owner;
        private PropertyFilterOptions _filterOptions;
        private ObservableCollection<GridItemBase> _items;

        public GridItemContainer()
        {
            _items = new ObservableCollection<GridItemBase>();
        }

        public GridItemContainer(PropertyGrid owner, object component, PropertyFilterOptions filterOptions, bool categorized)
            : this()
        {
            this._owner = owner;
            this._component = component;
            this._categorized = categorized;
            this._filterOptions = filterOptions;
            // Items are built once, here; later changes to the component's property set are not
            // shown.
            InitializeItems();
        }

        public ObservableCollection<GridItemBase> Items
        {
            get { return _items; }
        }

        private void InitializeItems()
        {
            var all = new List<GridItemBase>();
            var categories = new Dictionary<string, CategoryItem>();

            // The PropertyFilterAttribute limits the descriptors returned to those that match the
            // filter options.
            var propertyCollection = TypeDescriptor.GetProperties(_component, new Attribute[] { new PropertyFilterAttribute(_filterOptions) });
            CategoryItem category = null;

            foreach (PropertyDescriptor p in propertyCollection)
            {
                if (!p.IsBrowsable)
                    continue;

                if (this._categorized)
                {
                    // The first property seen in a category creates that category's node. A
                    // category whose name equals the brushes resource string gets a
                    // BrushesCategoryItem, and both kinds start expanded.
                    if (categories.ContainsKey(p.Category))
                    {
                        category = categories[p.Category];
                    }
                    else
                    {
                        if (SR.GetString("Category_Brushes") == p.Category)
                        {
                            category = new BrushesCategoryItem(p.Category, true);
                        }
                        else
                        {
                            category = new CategoryItem(p.Category, true);
                        }
                        categories.Add(p.Category, category);
                        all.Add(category);
                    }
                    // Properties inside a category keep the order the descriptors come in; only
                    // the top level is sorted below.
                    category.Items.Add(new PropertyItem(_component, p));
                }
                else
                {
                    all.Add(new PropertyItem(_component, p));
                }
            }

            // The top level holds only categories in grouped mode and only properties in flat
            // mode, so the mixed case that returns 0 does not come up here.
            all.Sort(new GridItemBaseComparer());
            foreach (var item in all)
            {
                this._items.Add(item);
            }
        }

        private class GridItemBaseComparer : IComparer<GridItemBase>
        {
            #region IComparer<GridItemBase> Members

            public int Compare(GridItemBase x, GridItemBase y)
            {
                if (x is CategoryItem && y is CategoryItem)
                {
                    // String.Compare with no options uses the current culture, so the order of
                    // names can depend on the culture.
                    return String.Compare((x as CategoryItem).Name, (y as CategoryItem).Name);
                }
                else if (x is PropertyItem && y is PropertyItem)
                {
                    return String.Compare((x as PropertyItem).Name, (y as PropertyItem).Name);
                }
                else
                    return 0;
            }

            #endregion
        }
    }
}
