/*
 * Maps element IDs to registry keys, read through XmlSerializer. The same type serves as the
 * "mappings" root and as each nested "item", giving a tree: root items map form item IDs to a
 * RegistryKey, and their own items map element IDs inside that item.
 */
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [XmlRoot("mappings")]
    public class ElementMapping
    {
        [XmlAttribute("id")]
        public string Id { get; set; }
        [XmlAttribute("registryKey")]
        public string RegistryKey { get; set; }
        [XmlElement("item")]
        public MappingCollection Mappings { get; set; }
        public override string ToString()
        { return string.Format("{0} => {1}", Id, RegistryKey); }
    }

    public class MappingCollection : Collection<ElementMapping>
    {
        /// <summary>
        /// Scans every entry, skips null entries and compares IDs ignoring case. When IDs repeat,
        /// the last match wins; with no match it returns null.
        /// </summary>
        public ElementMapping this[string id]
        {
            get
            {
                ElementMapping item = null;
                foreach (ElementMapping m in this)
                {
                    if (m != null && string.Equals(m.Id, id, StringComparison.InvariantCultureIgnoreCase))
                        item = m;
                }
                return item;
            }
        }
    }
}
