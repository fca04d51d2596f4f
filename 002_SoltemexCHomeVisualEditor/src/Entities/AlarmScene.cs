/*
 * Layer subtype marking an alarm scene; it adds no members of its own.
 */
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [System.Serializable]
    public class AlarmScene : Layer
    {
    }
}
