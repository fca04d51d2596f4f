/*
 * Adds no members to ListViewBase; only its type name differs.
 */
using System;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [Serializable]
    public class TitaniumListView : ListViewBase
    {
    }
}
