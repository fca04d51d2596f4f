/*
 * Text rendering settings for one stage: colour, alpha, blur and a text offset with its offset
 * type, written as XML attributes. Every stored setter skips equal values and otherwise reports
 * the new and old values to RegisterUndo so the change can be undone. TextOffset also raises
 * notifications for two read-only values derived from it. The *Specified properties use
 * XmlSerializer's naming pattern so that attributes holding their default value are left out of
 * the saved XML.
 */
using System;
using System.Windows.Media;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [Serializable]
    public class TextStage : UndoableObject
    {
        double _blurFactor;
        double _textOffset;
        double _alpha;
        string _color;
        string _textOffsetType;

        public TextStage()
        {
            // Alpha is set through its setter rather than the field, so even the default of 1
            // passes through RegisterUndo; AlphaSpecified treats 1 as the default to leave out.
            Alpha = 1;
        }

        [Browsable(false)]
        [XmlAttribute]
        public string TextOffsetType
        {
            get
            {
                return _textOffsetType;
            }

            set
            {
                // An unchanged value returns before RegisterUndo, so assigning the same string
                // twice leaves no undo entry.
                if (value == _textOffsetType)
                    return;
                var oldValue = _textOffsetType;
                _textOffsetType = value;
                // Arguments go new value first, then old value, matching
                // UndoManager.RegisterUndo's order.
                RegisterUndo("TextOffsetType", value, oldValue);
            }
        }

        [XmlAttribute]
        public string Color
        {
            get
            {
                return _color;
            }

            set
            {
                if (value == _color)
                    return;
                var oldValue = _color;
                _color = value;
                RegisterUndo("Color", value, oldValue);
            }
        }

        [XmlAttribute]
        public double TextOffset
        {
            get
            {
                return _textOffset;
            }

            set
            {
                if (value == _textOffset)
                    return;
                var oldValue = _textOffset;
                _textOffset = value;
                RegisterUndo("TextOffset", value, oldValue);
                // The derived values have no setters, so their change notifications are raised
                // here. For example, setting 3 makes TextOffsetNegative -3 and TextOffsetDouble 6.
                OnPropertyChanged("TextOffsetNegative");
                OnPropertyChanged("TextOffsetDouble");
            }
        }

        [XmlAttribute]
        public double BlurFactor
        {
            get
            {
                return _blurFactor;
            }

            set
            {
                if (value == _blurFactor)
                    return;

                var oldValue = _blurFactor;
                _blurFactor = value;
                // Blur changes are recorded like the other stored values, with no extra
                // notifications.
                RegisterUndo("BlurFactor", value, oldValue);
            }
        }

        [XmlAttribute]
        public double Alpha
        {
            get
            {
                return _alpha;
            }

            set
            {
                if (value == _alpha)
                    return;

                var oldValue = _alpha;
                _alpha = value;
                RegisterUndo("Alpha", value, oldValue);
            }
        }

        /// <summary>
        /// Excluded from XML because it is always recomputed from TextOffset.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public double TextOffsetNegative
        {
            get
            {
                return -TextOffset;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public double TextOffsetDouble
        {
            get
            {
                return TextOffset * 2;
            }
        }

        /// <summary>
        /// XmlSerializer writes the TextOffset attribute only while this is true, so an offset of 0
        /// is omitted. The empty setter takes whatever the serializer assigns on load and discards
        /// it, because the value is derived.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool TextOffsetSpecified
        {
            get
            {
                return TextOffset != 0;
            }
            set { }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool BlurFactorSpecified
        {
            get
            {
                // A blur of 0 is omitted from the saved XML.
                return BlurFactor != 0;
            }
            set { }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool AlphaSpecified
        {
            get
            {
                // Alpha is omitted only when it equals 1, so a file without the attribute loads
                // back to the constructor's default.
                return Alpha != 1;
            }
            set { }
        }
    }
}
