/*
 * Fetches help entries as a JSON list from a fixed web address and turns them into HTML pages for
 * the help view. Lookups by key ignore case and fall back to a built-in welcome page. Pages are
 * wrapped in a shared head and body shell held in static properties. Image references in a page
 * can be rewritten to point at copies downloaded into the image folder given to the constructor,
 * with ExtractImageTags finding them.
 */
using MilaTix.HelpWindow.Common;
using MilaTix.HelpWindow.ToolTipModlessWindow;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    public class HelpProvider
    {
        private readonly string _imagePath;

        public static readonly string Url = "https://api.dock.northwind.example/public/vendors/northwind/content/tooltips"; // Public API - GET
        public static string PageTop { get; set; }
        public static string PageBottom { get; set; }

        public HelpProvider(string imagePath)
        {
            _imagePath = imagePath;
        }
        /// <summary>
        /// Downloads the full list on every call, and an empty or null key becomes "Key1". A found
        /// item's Content is returned as it is, without the page shell, whereas a missing item or
        /// null Content yields the wrapped default page; any failure, such as a failed download,
        /// returns an empty string.
        /// </summary>
        public string GetHelpOnlinePageSource(string key)
        {
            var content = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(key))
                {
                    key = "Key1";
                }

                // Get the list of help items from the API
                var helpItemsList = FetchHelpItems();

                // 1. Use LINQ to find the specific help item by its Key
                var helpItem = helpItemsList
                    .Where(x => x.Key != null)
                    .FirstOrDefault(x => x.Key.ToUpper() == key.ToUpper());

                // 2. Extract the HTML content from the found item. If item is null, use a fallback.
                content = helpItem?.Content ?? GetDefaultPageContent();
            }
            catch (Exception)
            {
            }
            return content;
        }

        public List<HelpItem> FetchHelpItems()
        {
            return JsonDeserializer<List<HelpItem>>.DeserializeJsonFromUrl(Url);
        }

        /// <summary>
        /// Searches an already loaded list instead of the web. Unlike the online lookup, a found
        /// item is wrapped in the page shell. If itemsList is null the exception is caught and an
        /// empty shell is returned.
        /// </summary>
        public string GetHelpOfflinePageSource(HelpItemsList itemsList, string key, string helpFilesPath)
        {
            var content = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(key))
                {
                    key = "Key1";
                }

                // 1. Use LINQ to find the specific help item by its Key
                var helpItem = itemsList.Items?.FirstOrDefault(x => x.Key?.ToUpper() == key.ToUpper());

                // 2. Extract the HTML content from the found item. If item is null, use a fallback.
                if (helpItem?.Content == null)
                {
                    return GetDefaultPageContent();
                }
                content = helpItem.Content;
            }
            catch (Exception)
            {
            }

            return GetPageTop() + content + GetPageBottom();
        }

        /// <summary>
        /// On success Items is filled, LastSyncDate is stamped and IsOfflineMode is set to true; on
        /// failure the returned list keeps null Items, a null date and false.
        /// </summary>
        public HelpItemsList GetHelpOnlineContent()
        {
            var helpItemsList = new HelpItemsList();

            try
            {
                helpItemsList.Items = JsonDeserializer<List<HelpItem>>.DeserializeJsonFromUrl(Url);
                helpItemsList.LastSyncDate = DateTime.Now;
                helpItemsList.IsOfflineMode = true;
            }
            catch (Exception)
            {
            }

            return helpItemsList;
        }

        /// <summary>
        /// PageTop and PageBottom are settable statics, so a caller can replace the shell; setting
        /// either to null or empty brings back the built-in text on the next call.
        /// </summary>
        public static string GetPageTop()
        {
            if (string.IsNullOrEmpty(PageTop))
            {
                PageTop = "<html>\n" +
                          "<head>\n" +
                          "<style>\n" +
                          "body {\n" +
                          "font-family:\"Segoe UI\"" +
                          ", Arial, sans-serif;\n" +
                          "}\n" +
                          "</style>\n" +
                          "</head>\n" +
                          "<body>\n";
            }
            return PageTop;
        }
        public static string GetPageBottom()
        {
            if (string.IsNullOrEmpty(PageBottom))
            {
                PageBottom = "\n</body>\n" +
                             "</html>";
            }
            return PageBottom;
        }

        /// <summary>
        /// Each image is downloaded into the image folder under its file name, overwriting any
        /// earlier copy, and every occurrence of the original address in the page is replaced by
        /// the local path. A failed download clears destination, so that image keeps its web
        /// address.
        /// </summary>
        public string ChangeToOfflineImages(string fullPageContent)
        {
            foreach (var uri in ExtractImageTags(fullPageContent))
            {
                var destination = Path.Combine(_imagePath, Path.GetFileName(uri.LocalPath));

                try
                {
                    using (var client = new WebClient())
                    {
                        client.DownloadFile(uri, destination);
                    }
                }
                catch
                {
                    destination = string.Empty;
                }

                if (!string.IsNullOrEmpty(destination))
                {
                    fullPageContent = fullPageContent.Replace(uri.OriginalString, destination);
                }
            }

            return fullPageContent;
        }

        /// <summary>
        /// Scans for src="..." attributes and yields their values lazily as absolute URIs. A match
        /// needs the closing quote to be followed by a space.
        /// </summary>
        public IEnumerable<Uri> ExtractImageTags(string htmlContent)
        {
            string startTag = "src=\"";
            string endTag = "\" ";
            int currentIndex = 0;

            while (true)
            {
                // find next occurrence of the start tag
                int startIndex = htmlContent.IndexOf(startTag, currentIndex);

                if (startIndex < 0)
                {
                    break; // no more such substrings
                }

                currentIndex = startIndex + endTag.Length;

                int endIndex = htmlContent.IndexOf(endTag, currentIndex);

                if (endIndex < 0)
                {
                    break;
                }

                // skip the end tag
                currentIndex = endIndex + endTag.Length;

                int length = endIndex - startIndex + endTag.Length;
                var imageTag = htmlContent.Substring(startIndex, length);

                int prefixSize = 5;
                int XPIndexOfEndTag = imageTag.Substring(prefixSize).IndexOf('\"');
                // Relative or invalid addresses are skipped, as are addresses whose path ends
                // without a file name.
                if (!Uri.TryCreate(imageTag.Substring(prefixSize, XPIndexOfEndTag), UriKind.Absolute, out var uri))
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(Path.GetFileName(uri.LocalPath)))
                {
                    yield return uri;
                }
            }
        }

        public string GetDefaultPageContent()
        {
            string content = "<p><strong>Welcome to Fabrikam Helper!</strong><br /><br />Here you will find information about each function so that you can get the most out of the software. Go ahead and have a look &ndash; we&rsquo;re here to help!</p>";
            return GetPageTop() + content + GetPageBottom();
        }
    }
}
