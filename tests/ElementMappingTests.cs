/*
 * Loads ElementMapping.xml from the editor folder and checks nested lookups: EMAIL maps to the
 * registry key Email, and its Count maps to UnreadCount.
 */
using System.IO;
using Soltemex.CHomeVisualEditor.Entities;
using Xunit;

namespace Soltemex.CHomeVisualEditor.Tests
{
    public class ElementMappingTests
    {
        [Fact]
        public void TheShippedMappingMapsHomeItemsInAnyCaseAndRenamedElements()
        {
            // Read from the editor's folder, as CprDocumentManager.ResolveRegistryValues reads it.
            ElementMapping mapping = Util.LoadXml<ElementMapping>(Path.Combine(Util.ApplicationDirectory, "ElementMapping.xml"));

            ElementMapping email = mapping.Mappings["EMAIL"];
            Assert.Equal("Email", email.RegistryKey);
            Assert.Equal("UnreadCount", email.Mappings["Count"].RegistryKey);
            // A name with no entry gives null rather than an exception, at both levels.
            Assert.Null(email.Mappings["Subject"]);
            Assert.Null(mapping.Mappings["NoSuchItem"]);
        }
    }
}
