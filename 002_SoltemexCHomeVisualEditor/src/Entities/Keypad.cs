/*
 * Layer subtype for a keypad with a password-mode setting and a text-changed handler name, both
 * saved as XML attributes and undoable.
 */
using System.Xml.Serialization;
using System.ComponentModel;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [System.Serializable]
    public class Keypad : Layer
    {
        private string _passwordMode;
        private string _onTextChanged;

        [XmlAttribute]
        [SRCategory("Common")]
        public string PasswordMode
        {
            get
            {
                return _passwordMode;
            }
            // PasswordMode is a string, not a bool; any text is accepted.
            set
            {
                if (value != _passwordMode)
                {
                    string oldValue = _passwordMode;
                    _passwordMode = value;
                    this.RegisterUndo("PasswordMode", value, oldValue);
                }
            }
        }

        /// <summary>
        /// OnTextChanged is hidden from the property grid but still written to XML. Like
        /// PasswordMode, it is stored as text and equal values are ignored.
        /// </summary>
        [XmlAttribute]
        [Browsable(false)]
        [SRCategory("Event")]
        public string OnTextChanged
        {
            get
            {
                return _onTextChanged;
            }
            set
            {
                if (value != _onTextChanged)
                {
                    string oldValue = _onTextChanged;
                    _onTextChanged = value;
                    this.RegisterUndo("OnTextChanged", value, oldValue);
                }
            }
        }
    }
}
