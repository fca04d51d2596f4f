using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities {
    /// <summary>
    /// Slider adds an orientation and press/slide event handlers to a layer; every setter records
    /// an undo entry only when the value actually changes.
    /// </summary>
    [Serializable]
    public class Slider : Layer {
        private string _orientation;
        [XmlAttribute]
        [SRCategory("Layout")]
        public string Orientation {
            get {
                return _orientation;
            }
            set {
                // Comparing first keeps no-op assignments, such as rebinding the same value, out
                // of the undo history.
                if (value != _orientation) {
                    string oldValue = _orientation;
                    _orientation = value;

                    // The new value is stored before registering, so undo receives both values and
                    // can restore the old one.
                    RegisterUndo("Orientation", value, oldValue);
                }
            }
        }

        private string _onPress;
        [XmlAttribute]
        [Browsable(false)][SRCategory("Event")]
        public string OnPress {
            get {
                return _onPress;
            }
            set {
                if (value != _onPress) {
                    string oldValue = _onPress;
                    _onPress = value;

                    RegisterUndo("OnPress", value, oldValue);
                }
            }
        }

        private string _onSlideLeftFinal;
        [XmlAttribute]
        [Browsable(false)][SRCategory("Event")]
        public string OnSlideLeftFinal {
            get {
                return _onSlideLeftFinal;
            }
            set {
                if (value != _onSlideLeftFinal) {
                    string oldValue = _onSlideLeftFinal;
                    _onSlideLeftFinal = value;

                    RegisterUndo("OnSlideLeftFinal", value, oldValue);
                }
            }
        }

        private string _onSlideRightFinal;
        [XmlAttribute]
        [Browsable(false)][SRCategory("Event")]
        public string OnSlideRightFinal {
            get {
                return _onSlideRightFinal;
            }
            set {
                if (value != _onSlideRightFinal) {
                    string oldValue = _onSlideRightFinal;
                    _onSlideRightFinal = value;

                    RegisterUndo("OnSlideRightFinal", value, oldValue);
                }
            }
        }
    }

    /// <summary>
    /// Button adds a character and a button-down handler to a layer and always reports width and
    /// height as specified.
    /// </summary>
    [Serializable]
    public class Button : Layer {
        private string _char;
        [XmlAttribute]
        [SRCategory("Common")]
        public string Char {
            get {
                return _char;
            }
            set {
                if (value != _char) {
                    string oldValue = _char;
                    _char = value;

                    RegisterUndo("Char", value, oldValue);
                }
            }
        }

        private string _onButtonDown;
        [XmlAttribute]
        [Browsable(false)][SRCategory("Event")]
        public string OnButtonDown {
            get {
                return _onButtonDown;
            }
            set {
                if (value != _onButtonDown) {
                    string oldValue = _onButtonDown;
                    _onButtonDown = value;

                    RegisterUndo("OnButtonDown", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Always true, so the XML serializer always writes Width for a button; the setter ignores
        /// the serializer's attempts to clear it.
        /// </summary>
        [Browsable(false)][XmlIgnore]
        public override bool WidthSpecified {
            get {
                return true;
            }
            set {
            }
        }

        /// <summary>
        /// Always true, so Height is always serialized for a button, whatever the deserializer
        /// tries to set.
        /// </summary>
        [Browsable(false)][XmlIgnore]
        public override bool HeightSpecified {
            get {
                return true;
            }
            set {
            }
        }
    }
}
