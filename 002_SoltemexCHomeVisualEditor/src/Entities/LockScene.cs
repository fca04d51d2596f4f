namespace Soltemex.CHomeVisualEditor.Entities
{
    /// <summary>
    /// Adds no members; the type alone identifies a lock scene.
    /// </summary>
    [System.Serializable]
    public class LockScene : Layer
    {
    }
}
