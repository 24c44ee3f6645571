/*
 * Backs a modeless help window whose PageSource holds the HTML for the current help key. The
 * constructor lays out the help folders, seeds and loads Help.xml, subscribes to three global
 * Prism events and renders a first page. Key updates re-render through IheplPageContent, which
 * serves pages from the stored list when its IsOfflineMode flag is set and from a session-cached
 * web provider otherwise. Syncing downloads every item, rewrites its images for offline use, saves
 * Help.xml and swaps in the new list, while position events copy the main window's Left and Top.
 */
using MilaTix.Common.ValueProviders.Interfaces;
using MilaTix.HelpWindow.Events;
using MilaTix.Utilities;
using MilaTix.Wpf.Common;
using MilaTix.Wpf.Extensions.Base;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace MilaTix.HelpWindow.ToolTipModlessWindow;

public class TooltipModlessViewModel : ViewModelBaseWithUIValidation
{

    #region fields

    private string _pageSource;
    private double _actualWidth;
    private double _actualHeight;
    private double _top;
    private double _left;
    private Visibility _defaultPageVisibility;
    private bool _isOfflineModeEnabled;

    /// <summary>
    /// Static, so every instance shares one value; each construction recomputes it in
    /// LoadFoldersStructure.
    /// </summary>
    private static string _helpFilesPath;
    
    private string _applicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

    private string _toolsForRevitFolder = "Tools 4 Revit";

    private string _helpFilesFolder = "Help Files";

    private string _imagesFolder = "Images";
    /// <summary>
    /// Set by LoadFoldersStructure and handed to both help providers for image files.
    /// </summary>
    private string _imagesPath;

    #endregion;

    #region ctor

    private HelpItemsList _offlineItemsList;

    private IValueProvider<string, string> _htmlByKeyProvider;

    public TooltipModlessViewModel()
    {

        EventAggregatorProvider.GetGlobalEventAggregator()
            .GetEvent<UpdateToolTipHelpWindowEvent>()
            .Subscribe(UpdateToolTipHelpWindowPayloadChanged);

        EventAggregatorProvider.GetGlobalEventAggregator()
            .GetEvent<MainWindowLocationChangedEvent>()
            .Subscribe(MainWindowLocationPayloadChanged);

        EventAggregatorProvider.GetGlobalEventAggregator()
            .GetEvent<PressWindowsChromeSyncButtonEvent>()
            .Subscribe(SyncButtonPressed);

        DefaultPageVisibility = Visibility.Visible;

        OfflineModeChangedCommand = new RelayCommand(OfflineModeChangedCommandExecute);

        SyncOfflineContentCommand = new RelayCommand(SyncOfflineContentCommandExecute);

        // Must run before the provider and Help.xml lines below, because it fills _imagesPath and
        // _helpFilesPath and creates Help.xml when it is absent.
        LoadFoldersStructure();
        
        _htmlByKeyProvider = new SessionCachedWebHelpProvider(_imagesPath);

        _offlineItemsList =
          AppDomainUtils.ApplicationData
          .DeserializeXml(typeof(HelpItemsList), Path.Combine(_helpFilesPath, "Help.xml")) as HelpItemsList;

        // Offline mode counts as available only once a sync has stored a LastSyncDate; the
        // placeholder list written by LoadFoldersStructure has none.
        IsOfflineModeEnabled = OfflineItemsList.LastSyncDate != null;

        // Renders the page for a null key so the window has content before any help key arrives.
        _pageSource = IheplPageContent(null);

        OnPropertyChanged(nameof(PageSource));
    }
    #endregion;

    #region properties

    public Visibility DefaultPageVisibility
    {
        get => _defaultPageVisibility;
        set => SetProperty(ref _defaultPageVisibility, value);
    }

    public HelpItemsList OfflineItemsList
    {
        get => _offlineItemsList;
        set => SetProperty(ref _offlineItemsList, value);
    }

    public bool IsOfflineModeEnabled
    {
        get => _isOfflineModeEnabled;
        set => SetProperty(ref _isOfflineModeEnabled, value);
    }

    public string PageSource
    {
        get => _pageSource;
        set => SetProperty(ref _pageSource, value);
    }

    public double ActualWidth
    {
        get => _actualWidth;
        set => SetProperty(ref _actualWidth, value);
    }

    public double ActualHeight
    {
        get => _actualHeight;
        set => SetProperty(ref _actualHeight, value);
    }

    public double Top
    {
        get => _top;
        set => SetProperty(ref _top, value);
    }

    public double Left
    {
        get => _left;
        set => SetProperty(ref _left, value);
    }

    #endregion;

    #region commands

    public ICommand OfflineModeChangedCommand { get; set; }

    public ICommand SyncOfflineContentCommand { get; set; }

    #endregion;

    #region handlers

    private void UpdateToolTipHelpWindowPayloadChanged(UpdateToolTipHelpWindowPayload payload)
    {
        // Null or empty keys are ignored, so the window keeps showing the last page.
        if (!string.IsNullOrEmpty(payload.HelpKey))
        {
            _pageSource = IheplPageContent(payload.HelpKey);
            OnPropertyChanged(nameof(PageSource));
        }
    }

    /// <summary>
    /// Only the position is copied; ActualWidth and ActualHeight from the payload are left unused.
    /// </summary>
    private void MainWindowLocationPayloadChanged(MainWindowLocationChangedPayload payload)
    {
        Left = payload.Left;
        Top = payload.Top;

        OnPropertyChanged(nameof(Top));
        OnPropertyChanged(nameof(Left));
    }


    private void SyncButtonPressed()
    {
        // The chrome sync button runs the same routine as SyncOfflineContentCommand.
        SyncOfflineContentCommandExecute(null);
    }



    private string IheplPageContent(string key)
    {
        // A new HelpProvider is built on every call; only the offline branch uses it.
        HelpProvider helpProvider = new HelpProvider(_imagesPath);

        //Quick fix - correct key
        if (!string.IsNullOrEmpty(key) && key.StartsWith("Modify(Update)_"))
        {
            // Example: "Modify(Update)_Walls" becomes "SmartConnectionsConfiguration_Walls".
            // Replace acts on every occurrence of the text, not only the leading one.
            key = key.Replace("Modify(Update)_", "SmartConnectionsConfiguration_");
        }

        // The list's own IsOfflineMode flag, not IsOfflineModeEnabled, chooses between the stored
        // items under _helpFilesPath and the web provider.
        if (OfflineItemsList.IsOfflineMode)
        {
            return helpProvider.GetHelpOfflinePageSource(OfflineItemsList, key, _helpFilesPath);
        }

        return _htmlByKeyProvider.Provide(key);
    }

    private void OfflineModeChangedCommandExecute(object sender)
    {
        try
        {
            //No need to edit state on changing radiobuttons. It happens only
            //on sync action. Sync action saves state
            if (OfflineItemsList.LastSyncDate != null)
            {
                // Writes the in-memory list, IsOfflineMode flag included, over Help.xml; a
                // never-synced list is not written, so the file keeps its placeholder. Write
                // errors are ignored.
                AppDomainUtils.ApplicationData.SerializeXml(OfflineItemsList,
                    Path.Combine(_helpFilesPath, "Help.xml"));
            }
        }
        catch
        {
            // no action
        }
    }

    /// <summary>
    /// Order: download all items, pass each item's HTML through ChangeToOfflineImages, mark the
    /// list as offline, save Help.xml, then switch to the new list. An exception before the list
    /// is assigned leaves the previous list in use.
    /// </summary>
    private void SyncOfflineContentCommandExecute(object sender)
    {
        try
        {
            HelpProvider helpProvider = new HelpProvider(_imagesPath);

            HelpItemsList itemsList = helpProvider.GetHelpOnlineContent();

            foreach (HelpItem item in itemsList.Items)
            {
                string htmlWithoutImages = helpProvider.ChangeToOfflineImages(item.Content);
                item.Content = htmlWithoutImages;
            }

            itemsList.IsOfflineMode = true;

            SerializationUtils.Serializer.SerializeXml(itemsList,
                Path.Combine(_helpFilesPath, "Help.xml"));

            // Assigning through the property raises change notification, but PageSource is not
            // re-rendered here, so the shown page changes only when the next help key arrives.
            OfflineItemsList = itemsList;

            IsOfflineModeEnabled = true;
        }
        catch (Exception ex)
        {
            // On failure the previous list, Help.xml contents and IsOfflineModeEnabled stay as
            // they were, and the user sees the exception message.
            MessageBox.Show("Help content could not be synchronized: " + ex.Message);
        }
    }
    #endregion

    #region private 

    /// <summary>
    /// Returns the path whether or not creation succeeded, and any error is swallowed; the callers
    /// here ignore the result.
    /// </summary>
    private static string CreateFolderIfNotExist(string path)
    {
        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
        catch
        {
            // no action
        }
        return path;
    }

    /// <summary>
    /// Builds a fixed folder under the roaming ApplicationData folder, a help-files folder inside
    /// it and an images folder inside that. One try block covers every step, so the first exception
    /// skips everything after it, such as seeding Help.xml or copying the default image.
    /// </summary>
    private void LoadFoldersStructure()
    {
        try
        {
            var toolsFos4RevitFolder = Path.Combine(_applicationDataFolder, _toolsForRevitFolder);
            CreateFolderIfNotExist(toolsFos4RevitFolder);

            _helpFilesPath = Path.Combine(toolsFos4RevitFolder, _helpFilesFolder);
            CreateFolderIfNotExist(_helpFilesPath);

            _imagesPath = Path.Combine(_helpFilesPath, _imagesFolder);
            CreateFolderIfNotExist(_imagesPath);

            if (!File.Exists(Path.Combine(_helpFilesPath, "Help.xml")))
            {
                // Placeholder list with no LastSyncDate, so the constructor finds a file to load
                // and keeps offline mode disabled.
                HelpItemsList helpItemsList = new HelpItemsList();
                helpItemsList.LastSyncDate = null;

                AppDomainUtils.ApplicationData.SerializeXml(helpItemsList,
                    Path.Combine(_helpFilesPath, "Help.xml"));

                IsOfflineModeEnabled = false;
            }

            if (!File.Exists(Path.Combine(_imagesPath, "DefaultHelpPage.png")))
            {
                // Copies the embedded default page image into the images folder only when that
                // file is missing; an existing file is left as it is.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("MilaTix.HelpWindow.Resources.DefaultHelpPage.png"))
                {
                    using (FileStream fileStream = new FileStream(Path.Combine(_imagesPath, "DefaultHelpPage.png"), FileMode.Create, FileAccess.Write))
                    {
                        stream.CopyTo(fileStream);
                    }
                }
            }
        }
        catch
        {
            // no action
        }
    }
    #endregion

}
