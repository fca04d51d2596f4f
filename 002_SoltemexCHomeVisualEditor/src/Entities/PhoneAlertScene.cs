/*
 * Layer subtype marking a phone alert scene; it adds no members of its own.
 */
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [System.Serializable]
    public class PhoneAlertScene : Layer
    {
    }
}
