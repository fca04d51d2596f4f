/*
 * Root of a loaded document: the serializer hands the XML items to Items, which sorts them into
 * named slots, background elements and the Children display tree. When a HomeNav list view is
 * present and some layers have IDs ending in the expanded or condensed postfix, the form counts as
 * a CHome view. In that case Children is rebuilt as one template node and one node of CHome items
 * that group those layers by name. Writing goes back through CollectItems, which flattens the tree
 * into an array, so the output order follows the tree and not the input. SetEditMode switches the
 * background and passes the mode on to both grouping nodes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Xml.Serialization;
using Soltemex.CHomeVisualEditor.Properties;

namespace Soltemex.CHomeVisualEditor.Entities
{
    public class Form : NotifyPropertyChangedObject
    {
        private bool _showBackground;
        private double _width;
        private double _height;

        public Form()
        {
            this.BackgroundElements = new ObservableCollection<Element>();
            this.Children = new ObservableCollection<NotifyPropertyChangedObject>();
        }

        [XmlIgnore]
        public bool ShowSoftkeyBar { get; private set; }

        [XmlIgnore]
        public bool IsCHomeView { get; private set; }

        [XmlIgnore]
        public Layer StaticHomeArea { get; private set; }

        [XmlIgnore]
        public Layer NPI { get; private set; }

        [XmlIgnore]
        public Layer MPI { get; private set; }

        /// <summary>
        /// Filled from the item whose ID is HomeNav; it stays null if that item is not a
        /// ListViewBase.
        /// </summary>
        [XmlIgnore]
        public ListViewBase MasterView { get; private set; }

        [XmlIgnore]
        public ObservableCollection<Element> BackgroundElements { get; private set; }

        [XmlIgnore]
        public ObservableCollection<NotifyPropertyChangedObject> Children { get; private set; }

        [XmlIgnore]
        public bool ShowBackground
        {
            get { return _showBackground; }
            set { if (!value.Equals(_showBackground)) { _showBackground = value; OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod())); } }
        }

        [XmlAttribute()]
        public double Width
        {
            get { return _width; }
            set { if (!value.Equals(_width)) { _width = value; OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod())); } }
        }

        [XmlAttribute()]
        public double Height
        {
            get { return _height; }
            set { if (!value.Equals(_height)) { _height = value; OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod())); } }
        }

        /// <summary>
        /// Follows the serializer's Specified convention, so the Width attribute is written only
        /// when it is not zero; the setter does nothing on purpose, which means reading a file
        /// never changes Width through this property.
        /// </summary>
        [XmlIgnore]
        public bool WidthSpecified
        {
            get { return Width != 0; }
            set { }
        }

        [XmlIgnore]
        public bool HeightSpecified
        {
            get { return Height != 0; }
            set { }
        }

        /// <summary>
        /// Each mapping ties an element name to a concrete class, so reading creates the right
        /// subclass and writing uses the same name again.
        /// </summary>
        [XmlElement("TitaniumListView", typeof(TitaniumListView))]
        [XmlElement("BronzeListView", typeof(BronzeListView))]
        [XmlElement("StartMenu_GridScene", typeof(StartMenuGridScene))]
        [XmlElement("LS_SimplePinScene", typeof(SimplePinScene))]
        [XmlElement("LS_PhoneCallScene", typeof(PhoneCallScene))]
        [XmlElement("Layer", typeof(Layer))]
        [XmlElement("LS_PhoneAlertScene", typeof(PhoneAlertScene))]
        [XmlElement("Image", typeof(Image))]
        [XmlElement("LS_LockScene", typeof(LockScene))]
        [XmlElement("LS_AlarmScene", typeof(AlarmScene))]
        public Element[] Items
        {
            get { return CollectItems(); }
            set
            {
                // Nothing is cleared first, so assigning Items again adds to the current Children
                // and BackgroundElements; a null array makes the Collection constructor throw.
                SeparateItems(new Collection<Element>(value));
            }
        }

        private void SeparateItems(Collection<Element> items)
        {
            List<Layer> layers = new List<Layer>();

            foreach (var item in items)
            {
                // Layers with either postfix are kept aside here, and they reach Children only
                // through the regrouping below.
                if (item is Layer && (item.ID.EndsWith(Util.EXPANDED_POSTFIX) || item.ID.EndsWith(Util.CONDENSED_POSTFIX)))
                {
                    layers.Add(item as Layer);
                }
                else
                {
                    // The four known IDs fill their slots, and any other ID becomes background;
                    // either way the item also goes into Children. A matching ID on the wrong type
                    // sets the slot to null.
                    switch (item.ID)
                    {
                        case "StaticHomeArea":
                            StaticHomeArea = item as Layer;
                            break;
                        case "HomeNav":
                            MasterView = item as ListViewBase;
                            break;
                        case "NPI":
                            NPI = item as Layer;
                            break;
                        case "MPI":
                            MPI = item as Layer;
                            break;
                        default:
                            BackgroundElements.Add(item);
                            break;
                    }
                    Children.Add(item);
                }
            }
            // For example, a HomeNav list view together with one layer whose ID ends in the
            // expanded postfix makes this a CHome view; without HomeNav it is not one, even if
            // such layers exist.
            IsCHomeView = MasterView != null && layers.Count > 0;
            ShowSoftkeyBar = IsCHomeView;
            if (!IsCHomeView)
            {
                // Outside CHome view the background list is emptied, but the same items stay in
                // Children.
                BackgroundElements.Clear();
            }

            // regroup the layers
            if (IsCHomeView)
            {
                var chome = new Dictionary<string, CHomeItem>();
                var template = new CHomeTemplateContainer(Lang.CHomeTree_Template, this);
                var container = new CHomeItemContainer(Lang.CHomeTree_ChomeItems, this);

                foreach (var each in layers)
                {
                    bool expanded = false;
                    // Layers that share a base name go into one CHomeItem, and the first layer
                    // seen with a new name creates that item.
                    string name = Util.GetCHomeName(each.ID, out expanded);
                    if (!chome.ContainsKey(name))
                    {
                        var item = new CHomeItem(container, name, this);
                        chome.Add(name, item);
                    }

                    if (expanded)
                    {
                        // Only layers flagged as expanded are switched into expanded view;
                        // condensed ones are added unchanged.
                        each.SetAsExpandedView();
                    }
                    chome[name].Children.Add(each);
                }

                // At this point Children holds only the Elements added above, including the
                // slotted ones such as HomeNav, so all of them move under the template node.
                foreach (var each in Children)
                {
                    if (each is Element)
                    {
                        template.Children.Add(each as Element);
                    }
                }

                foreach (var each in chome.Values)
                {
                    container.Children.Add(each);
                }

                // After regrouping, Children holds exactly two nodes, with the template first.
                Children.Clear();
                Children.Add(template);
                Children.Add(container);
            }
        }

        /// <summary>
        /// Flattens Children back into elements: plain Elements as they are, then the template's
        /// children, then each layer of each CHome item in container order.
        /// </summary>
        private Element[] CollectItems()
        {
            List<Element> items = new List<Element>();

            foreach (var each in Children)
            {
                if (each is Element)
                {
                    items.Add(each as Element);
                }
                else if (each is CHomeTemplateContainer)
                {
                    var template = each as CHomeTemplateContainer;
                    foreach (var item in template.Children)
                    {
                        items.Add(item);
                    }
                }
                else if (each is CHomeItemContainer)
                {
                    var container = each as CHomeItemContainer;
                    foreach (CHomeItem chome in container.Children)
                    {
                        foreach (Layer layer in chome.Children)
                        {
                            items.Add(layer);
                        }
                    }
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// Design hides the background and Preview shows it, while Source leaves it alone; in every
        /// case the mode is still passed on to the grouping nodes.
        /// </summary>
        public void SetEditMode(EditMode editMode)
        {
            switch (editMode)
            {
                case EditMode.Design:
                    ShowBackground = false;
                    break;
                case EditMode.Preview:
                    ShowBackground = true;
                    break;
                case EditMode.Source:
                default:
                    break;
            }

            foreach (var each in Children)
            {
                if (each is CHomeTemplateContainer)
                {
                    (each as CHomeTemplateContainer).SetEditMode(editMode);
                }
                else if (each is CHomeItemContainer)
                {
                    (each as CHomeItemContainer).SetEditMode(editMode);
                }
            }
        }
    }
}
