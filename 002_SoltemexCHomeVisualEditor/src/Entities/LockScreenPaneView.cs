/*
 * A serializable lock-screen pane entity that adds nothing to Layer.
 */
using System;

namespace Soltemex.CHomeVisualEditor.Entities
{
    [Serializable]
    public class LockScreenPaneView : Layer
    {
        public LockScreenPaneView():base()
        {

        }
    }
}
