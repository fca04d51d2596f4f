using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities
{
    /// <summary>
    /// Grid list layer. Zero or negative sizes mean "not set" and are left out of the XML.
    /// </summary>
    [Serializable]
    public abstract class ListViewBase : Layer
    {
        /// <summary>
        /// 2D grid: columns
        /// </summary>
        private int _columns;
        /// <summary>
        /// 2D grid: rows
        /// </summary>
        private int _rows;
        /// <summary>
        /// Item width
        /// </summary>
        private int _itemWidth;
        /// <summary>
        /// Item height
        /// </summary>
        private int _itemHeight;

        /// <summary>
        /// Gets or sets columns.
        /// </summary>
        [XmlAttribute]
        [Category("Layout")]
        public int Columns
        { get { return _columns; } set { _columns = value; OnPropertyChanged("Columns"); } }

        /// <summary>
        /// Gets or sets rows.
        /// </summary>
        [XmlAttribute]
        [Category("Layout")]
        public int Rows
        { get { return _rows; } set { _rows = value; OnPropertyChanged("Rows"); } }

        /// <summary>
        /// Item width.
        /// </summary>
        [Category("Layout")]
        [XmlAttribute]
        public int ItemWidth
        { get { return _itemWidth; } set { _itemWidth = value; OnPropertyChanged("ItemWidth"); } }

        /// <summary>
        /// Item height.
        /// </summary>
        [Category("Layout")]
        [XmlAttribute]
        public int ItemHeight
        { get { return _itemHeight; } set { _itemHeight = value; OnPropertyChanged("ItemHeight"); } }
         
        /// <summary>
        /// Indicate whether the Columns is specified.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool ColumnsSpecified { get { return _columns > 0; } set { } }

        /// <summary>
        /// Indicate whether the Rows is specified.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool RowsSpecified { get { return _rows > 0; } set { } }

        /// <summary>
        /// XmlSerializer reads the *Specified pattern. A false value makes it skip the attribute on
        /// save, so 0 is never written. The empty setter makes reading back a no-op.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool ItemWidthSpecified { get { return _itemWidth > 0; } set { } }

        [XmlIgnore, Browsable(false)]
        public bool ItemHeightSpecified { get { return _itemHeight > 0; } set { } }

    }
}
