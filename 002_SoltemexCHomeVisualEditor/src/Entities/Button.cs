/*
 * A button element holding a character and the name of a button-down handler, both stored as XML
 * attributes. Each setter passes the property name, the new value and the old value to
 * RegisterUndo, but only when the value differs. Width and height always count as specified.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities {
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
        /// The getter always returns true and the setter discards what it is given, so under
        /// XmlSerializer's usual Specified pattern Width is written on every save.
        /// </summary>
        [Browsable(false)][XmlIgnore]
        public override bool WidthSpecified {
            get {
                return true;
            }
            set {
            }
        }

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
