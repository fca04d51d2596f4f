/*
 * Container element whose Children collection holds nested elements of the types listed on it,
 * saved as XML child elements named after each type. It adds clip and event-handler attributes
 * through RegisterUndo, a lookup of a direct child by ID, and a one-way expanded-view flag kept
 * only in memory.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [System.Serializable]
    public class Layer : Element
    {
        private string _clip;
        private string _onAction;
        private string _onInitComplete;
        private ObservableCollection<Element> _children;
        private bool _isExpandedView = false;

        /// <summary>
        /// The collection is created once and never replaced, since Children has no setter.
        /// RegisterUndo here passes the collection with a null old value. No PropertyChanged
        /// listener can be attached yet while the constructor runs.
        /// </summary>
        public Layer()
        {
            _children = new ObservableCollection<Element>();
            RegisterUndo("Children", _children, null);
        }

        /// <summary>
        /// Searches only direct children, in order, and returns the first whose ID equals id. With
        /// duplicate IDs the earliest wins, and nested layers are not searched.
        /// </summary>
        [XmlIgnore]
        public Element this[string id]
        {
            get
            {
                foreach (Element item in Children)
                {
                    if (id == item.ID)
                    {
                        return item;
                    }
                }

                // When no child has that ID the result is null. A null id matches a child whose
                // ID is null.
                return null;
            }
        }

        #region Layer Properties
        [XmlAttribute]
        [SRCategory("Layout")]
        public string Clip
        {
            get
            {
                return _clip;
            }
            set
            {
                if (value != _clip)
                {
                    string oldValue = _clip;
                    _clip = value;
                    this.RegisterUndo("Clip", value, oldValue);
                }
            }
        }

        [XmlAttribute]
        [SRCategory("Event")]
        [Browsable(false)]
        public string OnAction
        {
            get
            {
                return _onAction;
            }
            set
            {
                if (value != _onAction)
                {
                    string oldValue = _onAction;
                    _onAction = value;
                    this.RegisterUndo("OnAction", value, oldValue);
                }
            }
        }

        [XmlAttribute]
        [SRCategory("Event")]
        [Browsable(false)]
        public string OnInitComplete
        {
            get
            {
                return _onInitComplete;
            }
            set
            {
                if (value != _onInitComplete)
                {
                    string oldValue = _onInitComplete;
                    _onInitComplete = value;
                    this.RegisterUndo("OnInitComplete", value, oldValue);
                }
            }
        }
        #endregion

        /// <summary>
        /// XmlSerializer fills this get-only collection by adding to it. Each XmlElement maps an
        /// element name to a type, so a child of an unlisted type, such as a scene subclass, cannot
        /// be written or read here.
        /// </summary>
        [Browsable(false)]
        [XmlElement("Layer", typeof(Layer))]
        [XmlElement("GridView", typeof(GridView))]
        [XmlElement("Text", typeof(Text))]
        [XmlElement("Keypad", typeof(Keypad))]
        [XmlElement("Slider", typeof(Slider))]
        [XmlElement("ControlSequence", typeof(ControlSequence))]
        [XmlElement("LockScreenListView", typeof(LockScreenListView))]
        [XmlElement("LockScreenPaneView", typeof(LockScreenPaneView))]
        [XmlElement("MediaControl", typeof(MediaControl))]
        [XmlElement("MultiStateButton", typeof(MultiStateButton))]
        [XmlElement("ProgressBar", typeof(ProgressBar))]
        [XmlElement("Button", typeof(Button))]
        [XmlElement("Image", typeof(Image))]
        public ObservableCollection<Element> Children
        {
            get
            {
                return _children;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool IsExpandedView
        {
            get
            {
                return _isExpandedView;
            }
        }

        /// <summary>
        /// The flag can only be turned on. Nothing clears it, it raises no PropertyChanged, and it
        /// is not saved.
        /// </summary>
        public void SetAsExpandedView()
        {
            _isExpandedView = true;
        }
    }
}
