/*
 * Border element for an image that adds a colour string.
 */
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [System.Serializable]
    public class ImageBorder : Element
    {
        private string _color;

        [XmlAttribute]
        public string Color
        {
            get
            {
                return _color;
            }
            // Always raises PropertyChanged, even for an equal value, and registers no undo.
            set
            {
                _color = value;
                OnPropertyChanged("Color");
            }
        }
    }
}
