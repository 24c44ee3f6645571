/*
 * Checks MyUnit's length conversions in both directions; the document's display unit system
 * decides how lengths are shown and read.
 */
using Autodesk.Revit.DB;
using MilaTix.Revit.UnitUtilities;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>
    /// The length conversions behind the WPF unit converters (ToProjectLengthUnitsMarkupExtension,
    /// ToProjectUnitsConverter), which can't be loaded under Mono.
    /// </summary>
    public class UnitTests
    {
        [Fact]
        public void MetricProject_ShowsMillimetres_AndReadsThemBack()
        {
            var doc = new Document { DisplayUnitSystem = DisplayUnit.METRIC };
            // 1200 mm is passed in feet as 1200 / 304.8; with true the text is the bare number.
            Assert.Equal("1200", MyUnit.ConvertLengthFromApiToVisibleStringValue(1200 / 304.8, doc, true));
            // With false the unit is added, and 304.8 mm is rounded to 305.
            Assert.Equal("305 mm", MyUnit.ConvertLengthFromApiToVisibleStringValue(1.0, doc, false));
            Assert.Equal(1.0, MyUnit.ConvertLengthToApiFromVisibleStringValue("304.8 mm", doc), 9);
        }

        [Fact]
        public void ImperialProject_ShowsFeet_AndRefusesText()
        {
            var doc = new Document { DisplayUnitSystem = DisplayUnit.IMPERIAL };
            Assert.Equal("2.5'", MyUnit.ConvertLengthFromApiToVisibleStringValue(2.5, doc, false));
            // A comma is read as the decimal point: 3,25' gives 3.25 ft.
            Assert.Equal(3.25, MyUnit.ConvertLengthToApiFromVisibleStringValue("3,25'", doc), 9);
            Assert.Throws<System.FormatException>(() => MyUnit.ConvertLengthToApiFromVisibleStringValue("abc", doc));
        }
    }
}
