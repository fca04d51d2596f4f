/*
 * Layer subtype marking a simple PIN scene; it adds no members of its own.
 */
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [System.Serializable]
    public class SimplePinScene : Layer
    {
    }
}
