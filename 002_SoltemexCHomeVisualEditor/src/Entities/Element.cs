/*
 * Base model for every placeable item in a screen definition, holding ID, position, size,
 * visibility and opacity as XML attributes. Layout and appearance setters ignore unchanged values.
 * Otherwise they pass the new and old value to RegisterUndo, which raises PropertyChanged and
 * records the change. ID and IsSelected only raise PropertyChanged. The Specified companions tell
 * XmlSerializer to omit default values.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.Reflection;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [System.Serializable]
    public abstract class Element : UndoableObject
    {
        /// <summary>
        /// Opacity starts at 1.0, the value OpacitySpecified treats as the default. A new element
        /// therefore writes no Opacity attribute, and one read without it stays fully opaque.
        /// </summary>
        public Element()
        {
            this._opacity = 1.0;
        }
        private bool _isSelected;
        private double _left;
        private double _top;
        private double _width;
        private double _height;
        private double _opacity;
        private string _visible;
        private string _id;

        /// <summary>
        /// Changing ID raises PropertyChanged but records nothing for undo.
        /// </summary>
        [XmlAttribute]
        [SRCategory("Common")]
        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                if (value != _id)
                {
                    _id = value;
                    OnPropertyChanged("ID");
                }
            }
        }

        [SRCategory("Layout")]
        [XmlAttribute]
        public double Left
        {
            get
            {
                return _left;
            }
            // Equal values return early, so no notification or undo entry is created. The field is
            // written before RegisterUndo so listeners read the new value.
            set
            {
                if (value != _left)
                {
                    double oldValue = _left;
                    _left = value;
                    this.RegisterUndo("Left", value, oldValue);
                }
            }
        }

        [SRCategory("Layout")]
        [XmlAttribute]
        public double Top
        {
            get
            {
                return _top;
            }
            set
            {
                if (value != _top)
                {
                    double oldValue = _top;
                    _top = value;
                    this.RegisterUndo("Top", value, oldValue);
                }
            }
        }

        [XmlAttribute]
        [SRCategory("Layout")]
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (value != _width)
                {
                    double oldValue = _width;
                    _width = value;
                    this.RegisterUndo("Width", value, oldValue);
                }
            }
        }

        [SRCategory("Layout")]
        [XmlAttribute]
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                if (value != _height)
                {
                    double oldValue = _height;
                    _height = value;
                    this.RegisterUndo("Height", value, oldValue);
                }
            }
        }

        [XmlAttribute]
        [SRCategory("Appearance")]
        public string Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (value != _visible)
                {
                    string oldValue = _visible;
                    _visible = value;
                    this.RegisterUndo("Visible", value, oldValue);
                }
            }
        }

        [SRCategory("Appearance")]
        [XmlAttribute]
        public double Opacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                if (value != _opacity)
                {
                    double oldValue = _opacity;
                    _opacity = value;
                    this.RegisterUndo("Opacity", value, oldValue);
                }
            }
        }

        /// <summary>
        /// XmlSerializer reads a public bool named after a property plus Specified to decide
        /// whether to write that property, so Left is omitted when it is 0. The empty setter turns
        /// any value the serializer assigns while reading into a no-op.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool LeftSpecified
        {
            get
            {
                return Left != 0.0;
            }
            set
            {
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool TopSpecified
        {
            get
            {
                return Top != 0.0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Virtual so derived elements can change when Width is written.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public virtual bool WidthSpecified
        {
            get
            {
                return Width != 0.0;
            }
            set
            {
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public virtual bool HeightSpecified
        {
            get
            {
                return Height != 0.0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Opacity is omitted at its default of 1.0, not at 0.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool OpacitySpecified
        {
            get
            {
                return Opacity != 1.0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Editor-only selection state: not serialized, hidden from the property grid, and not
        /// undoable.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (value != _isSelected)
                {
                    _isSelected = value;
                    // The name raised is whatever Util.GetPropertyName returns for the running
                    // setter.
                    this.OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod()));
                }
            }
        }
    }
}
