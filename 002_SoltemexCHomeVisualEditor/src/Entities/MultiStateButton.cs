/*
 * A serializable multi-state button entity that adds nothing to Button.
 */
using System;
namespace Soltemex.CHomeVisualEditor.Entities
{
    [Serializable]
    public class MultiStateButton : Button
    {
        public MultiStateButton():base()
        {
        }
    }
}
