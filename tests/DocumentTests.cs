/*
 * Tests four behaviours on the shared sample. Loading regroups a flat layout into a template group
 * and home items, and saving restores the flat order. Preview and design modes set each item's
 * expanded state. Cloning a layer copies its nested texts and effects.
 */
using System.IO;
using System.Linq;
using Soltemex.CHomeVisualEditor.Entities;
using Xunit;

namespace Soltemex.CHomeVisualEditor.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void OpenGroupsTheLayoutAndSaveFlattensItBack()
        {
            Form form = Layouts.Open();

            Assert.True(form.IsCHomeView);
            // The sample's image and list view end up in the template group, and the list view
            // also becomes MasterView.
            Assert.Equal(new[] { "Background", "HomeNav" }, Layouts.Template(form).Children.Select(e => e.ID));
            Assert.IsType<BronzeListView>(form.MasterView);
            CHomeItemContainer items = Layouts.HomeItems(form);
            // The three layers become two items named by the part of the ID before Expanded or
            // Condensed; Clock's first layer is its expanded view.
            Assert.Equal(new[] { "Clock", "Calendar" }, items.Children.Select(i => i.ID));
            Assert.True(items.Children[0].Children[0].IsExpandedView);
            Assert.False(items.Children[0].Children[1].IsExpandedView);

            string saved = Path.GetTempFileName();
            Util.SaveXml(saved, form);
            Form reopened = Util.LoadXml<Form>(saved);

            // Saving writes the grouped elements back as one flat list in their original file
            // order.
            Assert.Equal(new[] { "Background", "HomeNav", "ClockExpanded", "ClockCondensed", "CalendarCondensed" },
                reopened.Items.Select(e => e.ID));
            Text time = Layouts.Time(reopened);
            Assert.Equal("12:00", time.Value);
            Assert.Equal("20", time.FontSize);
            Assert.Equal("#FFFFFF", time.ForeColor);
            TextStage stage = Assert.Single(time.TextStage);
            Assert.Equal("TextOffsetDropBottomRight", stage.TextOffsetType);
            Assert.Equal(1, stage.TextOffset);
            Assert.Equal(3, stage.BlurFactor);
        }

        [Fact]
        public void ALayoutWithoutHomeItemsKeepsItsElementsAsTheyAre()
        {
            // With no home-item layers, the children stay a flat A, B list and no background
            // elements are collected.
            Form form = Layouts.Open(@"<Form><Layer ID=""A"" /><Image ID=""B"" /></Form>");

            Assert.False(form.IsCHomeView);
            Assert.Equal(new[] { "A", "B" }, form.Children.Cast<Element>().Select(e => e.ID));
            Assert.Empty(form.BackgroundElements);
        }

        [Fact]
        public void PreviewShowsTheBackgroundAndOnlyTheSelectedHomeItemExpanded()
        {
            Form form = Layouts.Open();
            CHomeItemContainer items = Layouts.HomeItems(form);

            form.SetEditMode(EditMode.Preview);
            Assert.True(form.ShowBackground);
            Assert.False(Layouts.Template(form).IsExpanded);
            // Preview starts with the first item, Clock, expanded; selecting Calendar moves the
            // expansion to it.
            Assert.Equal(new bool?[] { true, false }, items.Children.Select(i => i.IsExpanded));

            items.Children[1].IsSelected = true;
            Assert.Equal(new bool?[] { false, true }, items.Children.Select(i => i.IsExpanded));

            form.SetEditMode(EditMode.Design);
            // Design mode resets every IsExpanded to null rather than false.
            Assert.False(form.ShowBackground);
            Assert.Null(Layouts.Template(form).IsExpanded);
            Assert.All(items.Children, i => Assert.Null(i.IsExpanded));
        }

        [Fact]
        public void CopyingALayerCopiesItsTextsAndEffects()
        {
            Layer layer = Layouts.HomeItems(Layouts.Open()).Children[0].Children[0];

            // Clone returns Element, so the result is cast back to Layer; the indexer finds a
            // child by its ID.
            Layer copy = (Layer)Util.Clone<Element>(layer);

            Text text = (Text)copy["Time"];
            Assert.NotSame(layer["Time"], text);
            Assert.Equal("12:00", text.Value);
            Assert.Equal("TextOffsetDropBottomRight", Assert.Single(text.TextStage).TextOffsetType);
            Assert.NotSame(((Text)layer["Time"]).TextStage[0], text.TextStage[0]);
        }
    }
}
