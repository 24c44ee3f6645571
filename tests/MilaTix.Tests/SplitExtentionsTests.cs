/*
 * These tests check that split settings and offset settings save to XML files and load back, and
 * that a localized description falls back to its default text. Files go in a folder from
 * TestSettingsFolder.NewFolder(), or, when no FileName is set, under TestSettingsFolder.Root.
 */
using System.IO;
using MilaTix.SplitExtentions;
using MilaTix.SplitExtentions.HelperClasses;
using MilaTix.SplitExtentions.Persistance;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    public class SplitExtentionsTests
    {
        [Fact]
        public void SplitSettings_SavedAndLoaded()
        {
            var file = Path.Combine(TestSettingsFolder.NewFolder(), "Panels.xml");
            new SplitSettings { Name = "Panels", FileName = file, StudSpacing = 0.5, MinSplittingDoorWidth = 3.25, NotesText = "Cut at doors" }.Save();

            var loaded = SplitSettings.Load(file);

            Assert.Equal(("Panels", 0.5, 3.25, "Cut at doors"), (loaded.Name, loaded.StudSpacing, loaded.MinSplittingDoorWidth, loaded.NotesText));
            // MaxStudSpacing is never set before saving, so the loaded value is expected to be the
            // numeric default of 0.
            Assert.Equal(0, loaded.MaxStudSpacing);
        }

        [Fact]
        public void SplitSettings_GoToTheSettingsFolder_WhenNoFileIsGiven()
        {
            _ = TestSettingsFolder.Root;
            new SplitSettings { Name = "Walls 2" }.Save();

            // With no FileName, Save builds the path from the root, a "Split Settings" subfolder
            // and Name plus ".xml".
            Assert.True(File.Exists(Path.Combine(TestSettingsFolder.Root, "Split Settings", "Walls 2.xml")));
        }

        [Fact]
        public void OffsetSettings_SavedAndLoaded_MissingFileGivesZero()
        {
            var file = Path.Combine(TestSettingsFolder.NewFolder(), "Offset.xml");
            // Loading a file that doesn't exist yet gives settings whose Offset is 0 rather than
            // failing.
            Assert.Equal(0, OffsetSplitSettings.Load(file).Offset);

            new OffsetSplitSettings { FileName = file, Offset = 0.125 }.Save();

            Assert.Equal(0.125, OffsetSplitSettings.Load(file).Offset);
        }

        [Fact]
        public void LocalizedDescription_UsesTheDefaultText_WithPrefixAndPostfix()
        {
            // "noSuchKey" finds no localized entry, so the default text is wrapped in the prefix
            // and postfix: "[" + "Door width" + "]:" gives "[Door width]:".
            Assert.Equal("[Door width]:", new LocalizedAttributeSplitExtensions("noSuchKey", "Door width", "[", "]:").Description);
        }
    }
}
