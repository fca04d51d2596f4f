/*
 * Image element that adds scaling options, a source path, a design-time source and an optional
 * border. Saved properties go through RegisterUndo. DesignTimeSource is not serialized and only
 * raises PropertyChanged, so it is neither saved nor undoable.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.Reflection;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [System.Serializable]
    public class Image : Element
    {
        private string _scalingAlgorithm;
        private string _scaleStyle;
        private string _source;
        private string _designTimeSource;
        private ImageBorder _border;

        /// <summary>
        /// Both scaling options are free text written as attributes; no values are checked here.
        /// </summary>
        [XmlAttribute]
        public string ScalingAlgorithm
        {
            get
            {
                return _scalingAlgorithm;
            }
            set
            {
                if (value != _scalingAlgorithm)
                {
                    string oldValue = _scalingAlgorithm;
                    _scalingAlgorithm = value;
                    this.RegisterUndo("ScalingAlgorithm", value, oldValue);
                }
            }
        }

        [XmlAttribute]
        public string ScaleStyle
        {
            get
            {
                return _scaleStyle;
            }
            set
            {
                if (value != _scaleStyle)
                {
                    string oldValue = _scaleStyle;
                    _scaleStyle = value;
                    this.RegisterUndo("ScaleStyle", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Source is saved and undoable, while DesignTimeSource below is kept separately and never
        /// saved.
        /// </summary>
        [SRCategory("Common")]
        [XmlAttribute]
        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                if (value != _source)
                {
                    string oldValue = _source;
                    _source = value;
                    this.RegisterUndo("Source", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Setting it raises PropertyChanged with the name from Util.GetPropertyName on the setter
        /// and adds no undo entry.
        /// </summary>
        [XmlIgnore]
        [SRCategory("Common")]
        public string DesignTimeSource
        {
            get
            {
                return _designTimeSource;
            }
            set
            {
                if (value != _designTimeSource)
                {
                    _designTimeSource = value;
                    this.OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod()));
                }
            }
        }

        /// <summary>
        /// The border is written as a child element named Layer, not Border, and is hidden from the
        /// property grid. The inequality test compares references, so assigning a distinct but
        /// identical border still registers an undo.
        /// </summary>
        [XmlElement("Layer")]
        [Browsable(false)]
        public ImageBorder Border
        {
            get
            {
                return _border;
            }
            set
            {
                if (value != _border)
                {
                    ImageBorder oldValue = _border;
                    _border = value;
                    this.RegisterUndo("Border", value, oldValue);
                }
            }
        }
    }
}
