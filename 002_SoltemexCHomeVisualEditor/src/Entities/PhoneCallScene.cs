/*
 * Layer subtype marking a phone call scene; it adds no members of its own.
 */
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [System.Serializable]
    public class PhoneCallScene : Layer
    {
    }
}
