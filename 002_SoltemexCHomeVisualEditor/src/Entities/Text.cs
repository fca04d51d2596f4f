/*
 * A text element whose content, colours, font and layout settings are plain strings, and whose
 * drop or blur effects are a collection of TextStage objects. Every saved setter compares the new
 * value with its field, stores it, then gives RegisterUndo the name, new value and old value, so
 * assigning an equal string records nothing. DesignTimeValue instead only raises a property
 * change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities
{
    /// <summary>
    /// A text element. Its text attributes are kept as strings, written exactly as stored, and its
    /// effects are saved as child TextStage elements.
    /// </summary>
    [System.Serializable]
    public class Text : Element
    {
        /// <summary>
        /// Holds the shown text; in the sample layout Value="12:00" loads here as the string 12:00.
        /// </summary>
        private string _value;
        private string _designTimeValue;
        private string _foreColor;
        private string _backColor;
        private string _fontFamily;
        /// <summary>
        /// Kept as text, so FontSize="20" stays "20" and nothing in this class checks that it is a
        /// number.
        /// </summary>
        private string _fontSize;
        private string _fontStyle;
        private string _horizontalAlignment;
        private string _verticalAlignment;
        private string _wrap;
        private string _trimming;
        private string _innerTextType;
        /// <summary>
        /// Never replaced after construction, because the TextStage property has no setter; loading
        /// fills this same instance.
        /// </summary>
        private ObservableCollection<TextStage> _textStage;

        public Text()
        {
            // Created here so the collection already exists when the first TextStage element is
            // read; RegisterUndo gets null as its old value.
            _textStage = new ObservableCollection<TextStage>();
            // Registered like Layer.Children, so adding or removing an effect is undoable.
            RegisterUndo("TextStage", _textStage, null);
        }

        [SRCategory("Common")]
        [XmlAttribute]
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Strings compare by content, so assigning an equal string from another instance,
                // or null over null, changes nothing and records nothing.
                if (value != _value)
                {
                    string oldValue = _value;
                    _value = value;
                    // The new value goes first and the old one second, so undoing an edit from
                    // 12:00 to 12:30 can bring back 12:00.
                    this.RegisterUndo("Value", value, oldValue);
                }
            }
        }

        /// <summary>
        /// DesignTimeValue is not written to XML and not undoable. It exists only while editing.
        /// </summary>
        [XmlIgnore]
        [SRCategory("Common")]
        public string DesignTimeValue
        {
            get
            {
                return _designTimeValue;
            }
            set
            {
                if (value != _designTimeValue)
                {
                    _designTimeValue = value;
                    // The name comes from the running setter through Util.GetPropertyName instead
                    // of a literal. The change is announced through OnPropertyChanged alone, with
                    // no RegisterUndo entry.
                    string propertyName = Util.GetPropertyName(MethodInfo.GetCurrentMethod());
                    this.OnPropertyChanged(propertyName);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                if (value != _foreColor)
                {
                    // Colours are free text, such as #FFFFFF in the sample layout; nothing is
                    // parsed on the way in.
                    string oldValue = _foreColor;
                    _foreColor = value;
                    this.RegisterUndo("ForeColor", value, oldValue);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                if (value != _backColor)
                {
                    // Setting BackColor to null clears it, and XmlSerializer leaves a null string
                    // attribute out of the saved file.
                    string oldValue = _backColor;
                    _backColor = value;
                    this.RegisterUndo("BackColor", value, oldValue);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string FontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                if (value != _fontFamily)
                {
                    string oldValue = _fontFamily;
                    _fontFamily = value;
                    this.RegisterUndo("FontFamily", value, oldValue);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                if (value != _fontSize)
                {
                    string oldValue = _fontSize;
                    _fontSize = value;
                    this.RegisterUndo("FontSize", value, oldValue);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string FontStyle
        {
            get
            {
                return _fontStyle;
            }
            set
            {
                if (value != _fontStyle)
                {
                    string oldValue = _fontStyle;
                    _fontStyle = value;
                    // FontStyle, like the alignment, wrap and trimming settings below, accepts any
                    // string; this class gives the value no meaning.
                    this.RegisterUndo("FontStyle", value, oldValue);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string HorizontalAlignment
        {
            get
            {
                return _horizontalAlignment;
            }
            set
            {
                if (value != _horizontalAlignment)
                {
                    string oldValue = _horizontalAlignment;
                    _horizontalAlignment = value;
                    this.RegisterUndo("HorizontalAlignment", value, oldValue);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string VerticalAlignment
        {
            get
            {
                return _verticalAlignment;
            }
            set
            {
                if (value != _verticalAlignment)
                {
                    string oldValue = _verticalAlignment;
                    _verticalAlignment = value;
                    this.RegisterUndo("VerticalAlignment", value, oldValue);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string Wrap
        {
            get
            {
                return _wrap;
            }
            set
            {
                if (value != _wrap)
                {
                    string oldValue = _wrap;
                    _wrap = value;
                    this.RegisterUndo("Wrap", value, oldValue);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string Trimming
        {
            get
            {
                return _trimming;
            }
            set
            {
                if (value != _trimming)
                {
                    string oldValue = _trimming;
                    _trimming = value;
                    this.RegisterUndo("Trimming", value, oldValue);
                }
            }
        }

        [SRCategory("Text")]
        [XmlAttribute]
        public string InnerTextType
        {
            get
            {
                return _innerTextType;
            }
            set
            {
                if (value != _innerTextType)
                {
                    string oldValue = _innerTextType;
                    _innerTextType = value;
                    this.RegisterUndo("InnerTextType", value, oldValue);
                }
            }
        }

        /// <summary>
        /// The property has no setter, so XmlSerializer adds loaded effects to this existing
        /// collection.
        /// </summary>
        [Browsable(false)]
        [XmlElement("TextStage")]
        public ObservableCollection<TextStage> TextStage
        {
            // Callers change effects through this live collection. An example is the single
            // TextStage in the sample layout, with TextOffset 1 and BlurFactor 3.
            get
            {
                return _textStage;
            }
        }
    }
}
