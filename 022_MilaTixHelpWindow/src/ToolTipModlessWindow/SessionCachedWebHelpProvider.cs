/*
 * Supplies help HTML by key, downloading the whole item list once and keeping it in a dictionary
 * for later calls. Pages found there get their images copied to the image folder and pointed at
 * the local files. Unknown or null keys yield HelpProvider's default page.
 */
using System;

namespace MilaTix.HelpWindow.ToolTipModlessWindow
{
    public class SessionCachedWebHelpProvider : MilaTix.Common.ValueProviders.Interfaces.IValueProvider<string, string>
    {
        private readonly string _imagePath;
        private readonly System.Collections.Generic.Dictionary<string, string> _localHtmlCache = new System.Collections.Generic.Dictionary<string, string>();
        private readonly HelpProvider _helpProvider;
        private System.Collections.Generic.Dictionary<string, HelpItem> _onlineCache = null;

        string GetRemoteContent(string key)
        {
            if (key == null)
            {
                return _helpProvider.GetDefaultPageContent();
            }
            // A failed fetch leaves the cache null, so the next call tries again; an empty but
            // successful fetch is kept and never retried.
            if (_onlineCache == null)
            {
                BuildCache();
            }
            // This lookup is exact and case-sensitive, unlike HelpProvider's.
            if (_onlineCache != null && _onlineCache.TryGetValue(key, out var item))
            {
                var localPageContentWithImages = ChangeToOfflineImages(item.Content);
                if (!_localHtmlCache.ContainsKey(key))
                {
                    _localHtmlCache.Add(key, localPageContentWithImages);
                }
                return localPageContentWithImages;
            }
            return _helpProvider.GetDefaultPageContent();
        }

        void BuildCache()
        {
            _onlineCache = new System.Collections.Generic.Dictionary<string, HelpItem>();

            try
            {
                var items = _helpProvider.FetchHelpItems();
                foreach (var key in items)
                {
                    // Items without a Key are skipped, and for duplicate keys the first item wins.
                    if (key.Key != null && !_onlineCache.ContainsKey(key.Key))
                    {
                            _onlineCache.Add(key.Key, key);
                    }
                }
            }
            catch (Exception)
            {
                _onlineCache = null;
            }
        }

        /// <summary>
        /// Unlike HelpProvider.ChangeToOfflineImages, an image already on disk is not downloaded
        /// again. The address is replaced only if the file exists afterwards, so a failed download
        /// keeps the web address.
        /// </summary>
        public string ChangeToOfflineImages(string htmlContent)
        {
            foreach (var uri in _helpProvider.ExtractImageTags(htmlContent))
            {
                var destination = System.IO.Path.Combine(_imagePath, System.IO.Path.GetFileName(uri.LocalPath));

                if (Utilities.InputOutputUtilities.FileDoesNotExist(destination))
                {
                    try
                    {
                        using (System.Net.WebClient client = new System.Net.WebClient())
                        {
                            client.DownloadFile(uri, destination);
                        }
                    }
                    catch { }
                }

                if (Utilities.InputOutputUtilities.FileExists(destination))
                {
                    htmlContent = htmlContent.Replace(uri.OriginalString, destination);
                }
            }

            return htmlContent;
        }

        public SessionCachedWebHelpProvider(string imagePath)
        {
            _imagePath = imagePath;
            _helpProvider = new HelpProvider(imagePath);
        }

        public string Provide(string key)
        {
            return GetRemoteContent(key);
        }
    }
}
