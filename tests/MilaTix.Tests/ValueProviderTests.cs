/*
 * Checks small value providers that give a fixed value, pick one of two values by a flag, or
 * compute a value from the input.
 */
using MilaTix.Common.ValueProviders.Implementations;
using Xunit;

namespace MilaTix.Tests
{
    public class ValueProviderTests
    {
        [Fact]
        public void DoubleRounding_RoundsNumbers_AndGivesZeroForTextOrNull()
        {
            var provider = new DoubleRoundingValueProvider(2);
            Assert.Equal(3.14, provider.Provide(3.14159));
            // Text is parsed as a number before rounding: 2.4999 to two places is 2.50.
            Assert.Equal(2.5, provider.Provide("2.4999"));
            // Text that cannot be parsed and null both give 0.0 instead of throwing.
            Assert.Equal(0.0, provider.Provide("abc"));
            Assert.Equal(0.0, provider.Provide(null));
        }

        [Fact]
        public void QuickProviders_GiveTheirFixedOrComputedValues()
        {
            Assert.Equal("last", new QuickProvider<string>("last").Provide());
            Assert.Equal("no", new QuickProviderByBool<string>("yes", "no").Provide(false));
            // With only one value given, both flags give that value.
            Assert.Equal("same", new QuickProviderByBool<string>("same").Provide(true));
            Assert.Equal(6, new FucValueProvider<int, int>(x => x * 2).Provide(3));
            Assert.Equal(4, new QuickValProvider<string, int>(s => s.Length).Provide("four"));
            Assert.Equal((object)7, new QuickValueProvider<int>(x => x + 1).Provide(6));
        }
    }
}
