/*
 * List view type with three string attributes shown in the Common category. Each setter stores the
 * new value and then reports the property name, the new value and the old value to RegisterUndo,
 * but only when the value has changed.
 */
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows;

namespace Soltemex.CHomeVisualEditor.Entities
{
    public class GridView : ListViewBase
    {
        private string _scrollable;
        private string _hexagonGrid;
        private string _horizontalWrapAround;

        /// <summary>
        /// The value is kept as the raw attribute string and is not parsed into a boolean or
        /// number.
        /// </summary>
        [SRCategory("Common")]
        [XmlAttribute()]
        public string Scrollable
        {
            get { return _scrollable; }
            set
            {
                if (value != _scrollable)
                {
                    var oldValue = _scrollable;
                    _scrollable = value;
                    // The field is updated before RegisterUndo, and the new value is passed before
                    // the old one; assigning the same value records nothing.
                    RegisterUndo("Scrollable", value, oldValue);
                }
            }
        }

        [XmlAttribute()]
        [SRCategory("Common")]
        public string HexagonGrid
        {
            get { return _hexagonGrid; }
            set
            {
                if (value != _hexagonGrid)
                {
                    var oldValue = _hexagonGrid;
                    _hexagonGrid = value;
                    // Same pattern as Scrollable: a null or changed value is recorded with its
                    // previous value, for example null to "true".
                    RegisterUndo("HexagonGrid", value, oldValue);
                }
            }
        }

        [SRCategory("Common")]
        [XmlAttribute()]
        public string HorizontalWrapAround
        {
            get { return _horizontalWrapAround; }
            set
            {
                if (value != _horizontalWrapAround)
                {
                    var oldValue = _horizontalWrapAround;
                    _horizontalWrapAround = value;
                    RegisterUndo("HorizontalWrapAround", value, oldValue);
                }
            }
        }
    }
}
