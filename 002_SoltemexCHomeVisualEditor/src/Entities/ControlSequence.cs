/*
 * A serializable layer that carries playback settings as XML attributes: frames per second, loop
 * and loop count. Each setter records an undo entry with the property name, the new value and the
 * old value. It does so only when the value actually changes, so reassigning the same value adds
 * nothing to the history.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [Serializable]
    public class ControlSequence : Layer
    {
        private int _framesPerSecond;

        [SRCategory("Control"), XmlAttribute]
        public int FramesPerSecond
        {
            get { return _framesPerSecond; }
            set
            {
                if (value != _framesPerSecond)
                {
                    int oldValue = _framesPerSecond;
                    _framesPerSecond = value;

                    RegisterUndo("FramesPerSecond", value, oldValue);
                }
            }
        }

        private string _loop;

        [XmlAttribute, SRCategory("Control")]
        public string Loop
        {
            get { return _loop; }
            set
            {
                if (value != _loop)
                {
                    string oldValue = _loop;
                    _loop = value;

                    RegisterUndo("Loop", value, oldValue);
                }
            }
        }

        private int _loopCount;

        [SRCategory("Control"), XmlAttribute]
        public int LoopCount
        {
            get { return _loopCount; }
            set
            {
                if (value != _loopCount)
                {
                    int oldValue = _loopCount;
                    _loopCount = value;

                    RegisterUndo("LoopCount", value, oldValue);
                }
            }
        }

        /// <summary>
        /// XmlSerializer treats a public bool named LoopCountSpecified as the switch for writing
        /// LoopCount, so a count of 0 or less is left out of the XML. The setter discards any
        /// assignment, which keeps the flag derived from LoopCount alone.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public bool LoopCountSpecified
        {
            get { return LoopCount > 0; }
            set { }
        }
    }
}
