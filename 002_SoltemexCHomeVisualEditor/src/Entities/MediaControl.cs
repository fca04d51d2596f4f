/*
 * A serializable media control entity that adds nothing to Layer.
 */
using System;
namespace Soltemex.CHomeVisualEditor.Entities
{
    [Serializable]
    public class MediaControl : Layer
    {
        public MediaControl():base()
        {
        }
    }
}
