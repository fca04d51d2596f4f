using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace Soltemex.CHomeVisualEditor.PropertyGrid
{
    /// <summary>
    /// Class for show the properties of selected object.
    /// </summary>
    public class PropertyGrid: Control
    {
        /// <summary>
        /// To gets or sets a value indicates whether show category.
        /// </summary>
        public static readonly DependencyProperty IsCategorizedProperty = DependencyProperty.Register("IsCategorized", typeof(bool), typeof(PropertyGrid), new UIPropertyMetadata(true));
        /// <summary>
        /// Gets or sets the property filter.
        /// </summary>
        public static readonly DependencyProperty PropertyFilterOptionsProperty = DependencyProperty.Register("PropertyFilterOptions", typeof(PropertyFilterOptions), typeof(PropertyGrid),
                                                        new UIPropertyMetadata(PropertyFilterOptions.SetValues | PropertyFilterOptions.UnsetValues | PropertyFilterOptions.Valid));
        /// <summary>
        /// Every change of SelectedObject rebuilds the whole property list.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register("SelectedObject", typeof(object), typeof(PropertyGrid), new UIPropertyMetadata(OnSelectedObjectChanged));

        /// <summary>
        /// This default collection instance is shared by every PropertyGrid until its first
        /// selection. UpdateGridItems then replaces it with a new collection instead of filling it.
        /// </summary>
        private static readonly DependencyPropertyKey PropertiesPropertyKey = DependencyProperty.RegisterReadOnly("Properties", typeof(ObservableCollection<GridItemBase>), typeof(PropertyGrid),
                                                                                            new UIPropertyMetadata(new ObservableCollection<GridItemBase>()));
        /// <summary>
        /// Gets or sets the properties of selected object.
        /// </summary>
        public static readonly DependencyProperty PropertiesProperty = PropertiesPropertyKey.DependencyProperty;

        /// <summary>
        /// This points the default style key at this type so the grid picks up its own theme
        /// template instead of Control's.
        /// </summary>
        static PropertyGrid()
        {
            // Redefine default style key property value.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PropertyGrid), new FrameworkPropertyMetadata(typeof(PropertyGrid)));
        }

        /// <summary>
        /// To gets or sets a value indicates whether show category.
        /// </summary>
        [Category("Content"), Description("Gets or sets a value indicates whether show category.")]
        public bool IsCategorized 
        {
            get { return (bool)GetValue(IsCategorizedProperty); }
            set { SetValue(IsCategorizedProperty, value); }
        }
        /// <summary>
        /// Gets or sets the property filter.
        /// </summary>
        [Category("Content"), Description("Gets or sets the property filter.")]
        public PropertyFilterOptions PropertyFilterOptions
        {
            get { return (PropertyFilterOptions)GetValue(PropertyFilterOptionsProperty); }
            set { SetValue(PropertyFilterOptionsProperty, value); }
        }
        /// <summary>
        /// Gets or sets the selected object.
        /// </summary>
        [Category("Content"), Description("Gets or sets the selected object.")]
        public object SelectedObject { get { return GetValue(SelectedObjectProperty); } set { SetValue(SelectedObjectProperty, value); } }
        /// <summary>
        /// Gets or sets the properties of selected object.
        /// </summary>
        [Browsable(false), Description("Gets or sets the properties of selected object.")]
        public ObservableCollection<GridItemBase> Properties { get { return (ObservableCollection<GridItemBase>)GetValue(PropertiesProperty); } private set { SetValue(PropertiesPropertyKey, value); } }

        private static void OnSelectedObjectChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            PropertyGrid propertyGrid = sender as PropertyGrid;
            if (null == propertyGrid)
                return;

            propertyGrid.UpdateGridItems(e.NewValue);
        }

        /// <summary>
        /// Update grid items.
        /// </summary>
        /// <param name="selectedObject">The selected object.</param>
        private void UpdateGridItems(object selectedObject)
        {
            // Filter and category settings are read once here. Changing IsCategorized or
            // PropertyFilterOptions afterwards has no effect until SelectedObject changes again.
            GridItemContainer itemGroup = new GridItemContainer(this, selectedObject, PropertyFilterOptions, IsCategorized);
            this.Properties = itemGroup.Items;
        }
    }
}
