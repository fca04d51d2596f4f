/*
 * A serializable progress bar entity that adds nothing to Layer.
 */
using System;
namespace Soltemex.CHomeVisualEditor.Entities
{
    [Serializable]
    public class ProgressBar : Layer
    {
        public ProgressBar():base()
        {

        }
    }
}
