/*
 * Checks the help window's providers and helpers: finding offline help by key, parsing help lists
 * from JSON, keeping images from help pages in a local folder, picking image tags out of HTML, and
 * debouncing actions. Offline is a shared list in offline mode with two entries; the provider
 * falls back on the one under Key1 when no key is given. The image test works only with files in
 * folders from TestSettingsFolder.NewFolder and reaches them by file URIs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using MilaTix.HelpWindow.Common;
using MilaTix.HelpWindow.ToolTipModlessWindow;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    public class HelpWindowTests
    {
        private static readonly HelpItemsList Offline = new HelpItemsList
        {
            IsOfflineMode = true,
            Items = new List<HelpItem>
            {
                new HelpItem { Key = "Orders_ShipDate", Content = "<p>Ship date</p>" },
                new HelpItem { Key = "Key1", Content = "<p>First page</p>" },
            }
        };

        /// <summary>
        /// The lower-case key still finds Orders_ShipDate, and the entry's content is expected
        /// whole inside a page starting with &lt;html&gt; and ending with &lt;/html&gt;.
        /// </summary>
        [Fact]
        public void OfflineHelp_FindsTheKeyInAnyCase_InsideThePageShell()
        {
            var page = new HelpProvider("").GetHelpOfflinePageSource(Offline, "orders_shipdate", "");

            Assert.StartsWith("<html>", page);
            Assert.Contains("<p>Ship date</p>", page);
            Assert.EndsWith("</html>", page);
        }

        /// <summary>
        /// A null key gives the Key1 entry and a key with no entry gives the welcome page. Counting
        /// &lt;html&gt; checks that the welcome page is not wrapped a second time in the shell.
        /// </summary>
        [Fact]
        public void OfflineHelp_NoKeyGivesKey1_UnknownKeyGivesTheWelcomePage()
        {
            var provider = new HelpProvider("");

            Assert.Contains("First page", provider.GetHelpOfflinePageSource(Offline, null, ""));
            Assert.Contains("Welcome to Fabrikam Helper!", provider.GetHelpOfflinePageSource(Offline, "Nothing_Here", ""));
            Assert.Single(Regex.Matches(provider.GetHelpOfflinePageSource(Offline, "Nothing_Here", ""), "<html>"));   // wrapped once
        }

        /// <summary>
        /// The JSON carries ProductName, which is not checked here, and parsing must still succeed.
        /// Truncated JSON must give null instead of throwing.
        /// </summary>
        [Fact]
        public void WebList_JsonIsParsedIntoHelpItems_BadJsonGivesNull()
        {
            var json = "[{\"ProductName\":\"Tools\",\"Key\":\"Orders_ShipDate\",\"AreaName\":\"Orders\",\"Content\":\"<p>Ship date</p>\"}]";

            var items = JsonDeserializer<List<HelpItem>>.DeserializeJson(json);

            Assert.Equal(("Orders_ShipDate", "Orders", "<p>Ship date</p>"), (items[0].Key, items[0].AreaName, items[0].Content));
            Assert.Null(JsonDeserializer<List<HelpItem>>.DeserializeJson("[{\"Key\":"));
        }

        /// <summary>
        /// The image is fetched through its file URI. The rewritten tag points at the plain path of
        /// the copy in the images folder, keeping the file name and the rest of the tag unchanged.
        /// Deleting the source afterwards means a second fetch would fail, so the equal result
        /// shows the copy was reused.
        /// </summary>
        [Fact]
        public void Images_AreKeptLocally_AndThePageLinksToTheLocalCopy()
        {
            var source = TestSettingsFolder.NewFolder();
            var images = TestSettingsFolder.NewFolder();
            File.WriteAllText(Path.Combine(source, "ship.png"), "picture");
            var url = new Uri(Path.Combine(source, "ship.png")).AbsoluteUri;
            var html = "<img src=\"" + url + "\" alt=\"ship\" />";

            var provider = new SessionCachedWebHelpProvider(images);
            var local = provider.ChangeToOfflineImages(html);

            var copy = Path.Combine(images, "ship.png");
            Assert.Equal("picture", File.ReadAllText(copy));
            Assert.Equal("<img src=\"" + copy + "\" alt=\"ship\" />", local);

            // A copy already kept is used again, without fetching.
            File.Delete(Path.Combine(source, "ship.png"));
            Assert.Equal(local, provider.ChangeToOfflineImages(html));
        }

        /// <summary>
        /// A tag is picked up only when the closing quote of src is followed by a space, the
        /// address ends in a file name, and the address is absolute; each of the three empty
        /// results breaks one of these rules.
        /// </summary>
        [Fact]
        public void ImageTags_NeedAQuoteAndSpaceAfterTheSource_AndAFileName()
        {
            var provider = new HelpProvider("");

            Assert.Empty(provider.ExtractImageTags("<img src=\"http://host/a.png\"/>"));
            Assert.Empty(provider.ExtractImageTags("<img src=\"http://host/\" />"));
            Assert.Single(provider.ExtractImageTags("<img src=\"http://host/a.png\" />"));
            Assert.Empty(provider.ExtractImageTags("<img src=\"pic.png\" />"));   // not an absolute address
        }

        /// <summary>
        /// With a delay of 100 ms, the second action replaces the first before it runs, and the 500
        /// ms sleep lets the second one run. The third action is cancelled at once, and the 400 ms
        /// wait shows it never runs. The lock guards the list because the actions may run off the
        /// test thread.
        /// </summary>
        [Fact]
        public void Debouncer_RunsOnlyTheLastAction_AndNothingAfterCancel()
        {
            var ran = new List<string>();
            var debouncer = new Debouncer(100);

            debouncer.Debounce(() => { lock (ran) ran.Add("first"); });
            debouncer.Debounce(() => { lock (ran) ran.Add("second"); });
            Thread.Sleep(500);
            debouncer.Debounce(() => { lock (ran) ran.Add("left"); });
            debouncer.Cancel();
            Thread.Sleep(400);

            Assert.Equal(new[] { "second" }, ran);
        }
    }
}
