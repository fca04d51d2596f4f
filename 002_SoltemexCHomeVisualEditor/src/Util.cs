/*
 * Static helpers used across the editor. They cover the application folder, getting property names
 * from setters, colour string reordering, deep cloning by binary serialization, multi-pattern file
 * search, loading element editors from assemblies, XML load and save, walking up the element tree,
 * parsing item ID suffixes, and building resource file paths through NativeResourceHelper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml.Serialization;
using Soltemex.CHomeVisualEditor.Extensibility;
using Soltemex.CHomeVisualEditor.Entities;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace Soltemex.CHomeVisualEditor
{
    public static class Util
    {
        public static string ApplicationDirectory { get; private set; }

        public const string CONDENSED_POSTFIX = "Condensed";
        public const string EXPANDED_POSTFIX = "Expanded";
        public const string CLIPBOARD_CHOME_DATA_FORMAT = "CHomeElement";

        public const string TEXT_OFFSET_DROP_BOTTOM = "TextOffsetDropBottom";
        public const string TEXT_OFFSET_DROP_BOTTOM_RIGHT = "TextOffsetDropBottomRight";
        public const string TEXT_OFFSET_OUTLINE = "TextOffsetOutline";
        public const string TEXT_OFFSET_NONE = "TextOffsetNone";

        static Util()
        {
            // Directory of the executing assembly, without a trailing separator; file lookups
            // below append paths to it.
            ApplicationDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public static string GetPropertyName(MethodBase method)
        {
            if (!method.Name.StartsWith("set_"))
            {
                throw new ArgumentException("Please call this method inner a setter property.", "method");
            }

            // Drops the four-character "set_" prefix; for example "set_Visible" gives "Visible".
            return method.Name.Remove(0, 4);
        }

        /// <summary>
        /// A null value gives opaque black.
        /// </summary>
        public static string Swipe(string value)
        {
            const string Default = "#FF000000";

            if (null == value)
            {
                return Default;
            }

            // Matches an optional '#', an optional leading pair and three two-character groups,
            // then writes them back in reverse order with alpha FF. For example, "#AABBCC" becomes
            // "#FFCCBBAA" and "#11223344" becomes "#FF443322"; text with no match is returned
            // unchanged.
            return Regex.Replace(value, @"#?(?:\w{2})?(\w{2})(\w{2})(\w{2})", "#FF$3$2$1");
        }

        public static T Clone<T>(T source)
        {
            // The check is on the static type T, not the runtime type of the object passed in.
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                return default(T);
            }

            // The object graph is serialized and read back, so the result shares no references
            // with the source.
            IFormatter formatter = new BinaryFormatter();
            using (Stream stream = new MemoryStream())
            {
                formatter.Serialize(stream, source);
                // The stream must be rewound to the start before it can be deserialized.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        public static string[] GetFiles(string directory, string searchPattern, SearchOption option)
        {
            var list = new List<string>();

            // Several patterns are joined with '|' and each is searched separately, so results
            // come back in filter order and a file matching two patterns appears twice.
            var filters = searchPattern.Split(new char[] { '|' });

            foreach (var filter in filters)
            {
                list.AddRange(Directory.GetFiles(directory, filter, option));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Every .exe and .dll at the top level of the application folder is loaded, and each
        /// concrete type implementing IElementEditor is created through its parameterless
        /// constructor.
        /// </summary>
        public static ObservableCollection<IElementEditor> LoadEditors()
        {
            var editors = new ObservableCollection<IElementEditor>();

            var files = GetFiles(ApplicationDirectory, "*.exe|*.dll", SearchOption.TopDirectoryOnly);

            foreach (var file in files)
            {
                var assembly = Assembly.LoadFile(file);

                if (null == assembly)
                {
                    continue;
                }

                var types = assembly.GetTypes();
                foreach (var type in types)
                {
                    if (typeof(IElementEditor).IsAssignableFrom(type) 
                        && !type.IsAbstract 
                        && !type.IsInterface)
                    {
                        editors.Add(Activator.CreateInstance(type) as IElementEditor);
                    }
                }
            }
            return editors;
        }

        /// <summary>
        /// A missing file returns null rather than failing.
        /// </summary>
        public static TARGETTYPE LoadXml<TARGETTYPE>(string fileName) where TARGETTYPE : class
        {
            TARGETTYPE instance = default(TARGETTYPE);

            var serializer = new XmlSerializer(typeof(TARGETTYPE));

            if (!File.Exists(fileName))
            {
                return instance;
            }

            // FileShare.ReadWrite lets the file be opened even while another process holds it open
            // for writing.
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                instance = serializer.Deserialize(fs) as TARGETTYPE;
            }
            return instance;
        }

        public static void SaveXml(string fileName, object instance)
        {
            var serializer = new XmlSerializer(instance.GetType());

            // FileMode.Create truncates an existing file, so the result holds only the new
            // instance.
            var mode = File.Exists(fileName) ? FileMode.Create : FileMode.CreateNew;

            using (var fs = new FileStream(fileName, mode))
            {
                serializer.Serialize(fs, instance);
            }
        }

        /// <summary>
        /// Walks up from the source by visual parent while the node is a Visual, and by logical
        /// parent when that yields nothing or the same node. It returns null if no match is found
        /// before the root.
        /// </summary>
        public static TARGETTYPE FindParent<TARGETTYPE>(DependencyObject source)
            where TARGETTYPE : class
        {
            DependencyObject current = source;

            while (null != current)
            {
                // The match is on the exact runtime type, so a subclass of TARGETTYPE does not
                // stop the walk, and the source itself is skipped.
                if (typeof(TARGETTYPE) == current.GetType() && source != current)
                    break;

                DependencyObject tmp = current;
                if (current is Visual)
                {
                    current = System.Windows.Media.VisualTreeHelper.GetParent(tmp);
                }

                if (null == current || tmp == current)
                {
                    current = System.Windows.LogicalTreeHelper.GetParent(tmp);
                }
            }
            return current as TARGETTYPE;
        }

        /// <summary>
        /// The suffix check ignores case. "MenuCondensed" gives "Menu" with isExpanded false,
        /// "MenuExpanded" gives "Menu" with true, and an ID with no suffix is returned unchanged
        /// with true.
        /// </summary>
        public static string GetCHomeName(string itemId, out bool isExpanded)
        {
            string id = itemId;
            isExpanded = true;

            if (itemId.EndsWith(CONDENSED_POSTFIX, StringComparison.InvariantCultureIgnoreCase))
            {
                isExpanded = false;
                id = itemId.Remove(itemId.Length - CONDENSED_POSTFIX.Length, CONDENSED_POSTFIX.Length);
            }
            else if (itemId.EndsWith(EXPANDED_POSTFIX, StringComparison.InvariantCultureIgnoreCase))
            {
                id = itemId.Remove(itemId.Length - EXPANDED_POSTFIX.Length, EXPANDED_POSTFIX.Length);
            }
            return id;
        }

        public static string GetImageSource(string registryValue)
        {
            if (string.IsNullOrEmpty(registryValue))
            {
                return registryValue;
            }
            string image = null;

            if (registryValue.Contains("\\"))
            {
                // A value containing a backslash is treated as a path under the application
                // folder, using only the part before ';'; for example "\Images\a.png;1" becomes
                // the folder plus "\Images\a.png".
                image = Util.ApplicationDirectory + registryValue.Split(';')[0];
            }
            else if (!string.IsNullOrEmpty(registryValue))
            {
                int resIndex;
                string localFile;
                // A numeric first part is a resource index: the image is written to the Windows
                // subfolder as "<index>.png", and that path is returned only if LoadBrush reports
                // success; otherwise the result is null.
                if (int.TryParse(registryValue.Split(';')[0], out resIndex))
                {
                    localFile = Util.ApplicationDirectory + "\\Windows\\" + resIndex + ".png";
                    if (NativeResourceHelper.LoadBrush(Util.ApplicationDirectory + "\\Windows\\bronzeres.dll", resIndex, localFile))
                    {
                        image = localFile;
                    }
                }
            }
            return image;
        }

        public static string GetString(string resourceValue)
        {
            string res = resourceValue;

            if (string.IsNullOrEmpty(res))
            {
                return res;
            }
            // Expects "file,id": the file is looked up in the Windows subfolder and the id goes
            // through int.Parse, so a non-numeric id throws FormatException.
            var parts = resourceValue.Split(new char[] { ',' });
            return NativeResourceHelper.LoadString(
                                Util.ApplicationDirectory
                                + @"\Windows\"
                                + parts[0],
                                int.Parse(parts[1]));
        }       
    }
}
