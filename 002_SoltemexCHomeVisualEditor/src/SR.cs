using Soltemex.CHomeVisualEditor.Properties;

namespace Soltemex.CHomeVisualEditor
{
    /// <summary>
    /// Looks up the editor's localized strings by resource name.
    /// </summary>
    internal static class SR
    {
        /// <summary>
        /// Returns the Properties.Lang string of that name in the current UI culture, or null when
        /// Lang has none.
        /// </summary>
        public static string GetString(string name)
        {
            return Lang.ResourceManager.GetString(name, Lang.Culture);
        }
    }
}
