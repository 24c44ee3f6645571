using MilaTix.ElementUtils.ColorUtilities;
using Xunit;

namespace MilaTix.Tests
{
    public class ColorTests
    {
        [Fact]
        public void GenerateRevitColor_ReadsRgbAndDropsAlpha_AndRefusesShortCodes()
        {
            var c = RevitColorUtils.GenerateRevitColor("FF1A2B3C");
            Assert.Equal((26, 43, 60), (c.Red, c.Green, c.Blue));
            Assert.Null(RevitColorUtils.GenerateRevitColor("1A2B"));
            Assert.Null(RevitColorUtils.GenerateRevitColor(""));
        }
    }
}
