/*
 * A layer variant with an orientation and three event-handler strings, all serialized as XML
 * attributes. Each setter stores the value and, only when it differs from the current one, records
 * an undo entry with the property name, the new value and the old value. The event properties are
 * hidden from property browsing but are still serialized.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities {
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
                // Strings are compared by value, so assigning an equal string records no undo
                // entry and repeated sets add nothing to the history.
                if (value != _orientation) {
                    string oldValue = _orientation;
                    _orientation = value;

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
                // Same change check as Orientation. Null and empty are distinct, so setting empty
                // over null records an entry.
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
}
