/*
 * Holds the editor settings, stored as XML in a file in the application directory and loaded the
 * first time Instance is read. If loading gives back null, a default object is built and saved at
 * once, so the file exists from then on. Each setter raises a change notification only when the
 * value really changes, and takes the property name from the setter method it runs in. Directories
 * holds a list of entries, each with a name attribute and its own list of mapping strings.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Windows;
using System.Reflection;
using System.IO;

namespace Soltemex.CHomeVisualEditor
{
    [XmlRoot("configuration")]
    public class Configuration : NotifyPropertyChangedObject
    {
        /// <summary>
        /// Stays null until the first read of Instance; after that every caller shares this one
        /// object, so changes made through it last until Save writes them out.
        /// </summary>
        private static Configuration _instance = null;

        #region public

        public static Configuration Instance
        {
            get
            {
                // get singleton
                if (null == _instance)
                {
                    // Only the first read goes to disk, and every later read returns the same
                    // object, so edits made elsewhere in the program are not replaced by a reload.
                    _instance = LoadConfiguration();
                }
                return _instance;
            }
        }

        private static Configuration LoadConfiguration()
        {
            string path = Path.Combine(Util.ApplicationDirectory, CONFIGURATION_FILENAME);
            var ret = Util.LoadXml<Configuration>(path);
            // Defaults are written back right away, so a later Save and the next start find a file
            // at the same path.
            if (null == ret)
            {
                ret = new Configuration();
                ret.Save();
            }
            return ret;
        }

        /// <summary>
        /// Uses the same path as LoadConfiguration, so what is saved here is what the next start
        /// loads.
        /// </summary>
        public void Save()
        {
            string path = Path.Combine(Util.ApplicationDirectory, CONFIGURATION_FILENAME);
            Util.SaveXml(path, this);
        }

        private const string CONFIGURATION_FILENAME = "Configuration.xml";

        #endregion public

        #region attribute properties

        private bool _enableEffect = false;
        private double _defaultScale = 1;
        private string _language = null;
        /// <summary>
        /// Stays at 240 by 320 when the file has no resolution element.
        /// </summary>
        private Size _defaultResolution = new Size(240, 320);

        #endregion attribute properties

        #region ctor

        public Configuration()
        {
            // Created here so a new configuration always has an empty list that is not null, ready
            // for entries to be added.
            Directories = new ObservableCollection<DirectoryMapping>();
        }
        #endregion ctor

        #region properties

        [XmlElement("language")]
        public string Language
        {
            get { return _language; }
            // Assigning the current language again raises no event, because the comparison stops
            // it first.
            set { if (value != _language) { _language = value; OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod())); } }
        }

        [XmlElement("enable_effect")]
        public bool EnableEffect
        {
            get { return _enableEffect; }
            set { if (!value.Equals(_enableEffect)) { _enableEffect = value; OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod())); } }
        }

        [XmlElement("scale")]
        public double DefaultScale
        {
            get { return _defaultScale; }
            set { if (!value.Equals(_defaultScale)) { _defaultScale = value; OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod())); } }
        }

        [XmlElement("resolution")]
        public Size DefaultResolution
        {
            get { return _defaultResolution; }
            set { if (value != _defaultResolution) { _defaultResolution = value; OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod())); } }
        }


        /// <summary>
        /// Each entry is written as its own directory element directly under the root, with no
        /// wrapping list element.
        /// </summary>
        [XmlElement("directory")]
        public ObservableCollection<DirectoryMapping> Directories { get; set; }

        #endregion properties

        #region Nested types

        /// <summary>
        /// One named directory together with any number of mapping strings, written as repeated
        /// mapping elements.
        /// </summary>
        [XmlRoot("directory")]
        public class DirectoryMapping : NotifyPropertyChangedObject
        {
            public DirectoryMapping()
            {
                Mappings = new ObservableCollection<string>();
            }

            private string _directory;

            [XmlAttribute("name")]
            public string Directory
            {
                get { return _directory; }
                set { if (value != _directory) { _directory = value; OnPropertyChanged(Util.GetPropertyName(MethodInfo.GetCurrentMethod())); } }
            }

            [XmlElement("mapping")]
            public ObservableCollection<string> Mappings { get; set; }
        }

        #endregion Nested types
    }
}
