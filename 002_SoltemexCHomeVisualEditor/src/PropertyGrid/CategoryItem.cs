/*
 * Named group of property grid items that holds its entries through the base container and raises
 * change notifications for its name and expanded state.
 */
using System;

namespace Soltemex.CHomeVisualEditor.PropertyGrid
{
    public class CategoryItem : GridItemContainer
    {
        #region ctor

        private bool _isExpanded = true;
        private string _name = "Miscellaneous";

        #region ctor

        /// <summary>
        /// This constructor leaves the group expanded, since the field starts as true.
        /// </summary>
        public CategoryItem(string name)
            : base()
        {
            this._name = name;
        }

        public CategoryItem(string name, bool expanded)
            : base()
        {
            this._name = name;
            this._isExpanded = expanded;
        }
        #endregion

        #endregion ctor


        #region properties

        public string Name
        {
            get { return _name; }
            // The event fires only on a real change, with the property name written out as a
            // literal string.
            set { if (value != _name) { _name = value; OnPropertyChanged("Name"); } }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            // The comparison uses Equals on the bool, so setting the same state again raises
            // nothing.
            set { if (!value.Equals(_isExpanded)) { _isExpanded = value; OnPropertyChanged("IsExpanded"); } }
        }

        #endregion properties
    }
}
