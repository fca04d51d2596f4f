/*
 * The editor's three views: visual design, preview and raw source.
 */
namespace Soltemex.CHomeVisualEditor
{
    public enum EditMode
    {
        Design = 0,
        Preview = 1,
        Source = 2
    }
}
