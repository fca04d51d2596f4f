/*
 * Declares a ListViewBase subtype that adds no members of its own.
 */
using System.Xml.Serialization;

namespace Soltemex.CHomeVisualEditor.Entities
{
    public class LockScreenListView : ListViewBase
    { }
}
