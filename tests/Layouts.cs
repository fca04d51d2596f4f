/*
 * Supplies the sample layout and helpers that load it with undo stopped and reach its groups by
 * position.
 */
using System.IO;
using Soltemex.CHomeVisualEditor;
using Soltemex.CHomeVisualEditor.Entities;
using Xunit;

// UndoManager and Configuration are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Soltemex.CHomeVisualEditor.Tests
{
    /// <summary>
    /// A small CHome layout, opened as CprDocumentManager.OpenDocument opens one.
    /// </summary>
    internal static class Layouts
    {
        /// <summary>
        /// Five flat elements, a background image, a list view, one expanded layer and two
        /// condensed layers, which Open turns into a template group and two home items.
        /// </summary>
        public const string CHome =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<Form Width=""240"" Height=""320"">
  <Image ID=""Background"" Source=""bg.png"" Width=""240"" Height=""320"" />
  <BronzeListView ID=""HomeNav"" Top=""40"" Width=""240"" Height=""200"" />
  <Layer ID=""ClockExpanded"" Height=""60"">
    <Text ID=""Time"" Value=""12:00"" FontSize=""20"" ForeColor=""#FFFFFF"">
      <TextStage TextOffsetType=""TextOffsetDropBottomRight"" Color=""#FF000000"" TextOffset=""1"" BlurFactor=""3"" />
    </Text>
  </Layer>
  <Layer ID=""ClockCondensed"" Height=""20"" />
  <Layer ID=""CalendarCondensed"" Height=""20"" />
</Form>";

        public static string Write(string xml)
        {
            // Each call makes a fresh temporary file, so every Open reads its own copy.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            return path;
        }

        public static Form Open(string xml = CHome)
        {
            // The scope is disposed as the method returns, after LoadXml has finished, so loading
            // is the only work inside it.
            using (UndoManager.StopUndo())
            {
                return Util.LoadXml<Form>(Write(xml));
            }
        }

        public static CHomeTemplateContainer Template(Form form)
        {
            // Index 0 is the template group and index 1 the home items; these casts assume a
            // layout that Open has grouped.
            return (CHomeTemplateContainer)form.Children[0];
        }

        public static CHomeItemContainer HomeItems(Form form)
        {
            return (CHomeItemContainer)form.Children[1];
        }

        public static Text Time(Form form)
        {
            return (Text)HomeItems(form).Children[0].Children[0]["Time"];
        }
    }
}
