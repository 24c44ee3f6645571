/*
 * Generates Revit "smart views" (views, dimensions and tags) for selected framing elements and
 * records the created view ids on those elements. Start selects the elements, lets the user pick a
 * configuration, and computes frame vectors for each host; in stack mode it also asks for a view
 * name and a direction element. All the work then runs inside one transaction group, where either
 * StackViewsCreation builds one shared view set for all hosts or NonStackViewCreation builds one
 * set per host. Each phase commits and restarts the same Transaction, and Start's finally block
 * either rolls everything back when the user stopped the progress bar or commits and assimilates.
 * State is shared through the stack-mode flag, the static last stack view name and the stored
 * selection.
 */
using Ac.AppApi;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using MilaTix.CommonControls.UI.GetValueViews;
using MilaTix.CommonControls.UI.DialogService;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Geometry;
using MilaTix.ProgressBar;
using MilaTix.Repository;
using MilaTix.Repository.Common;
using MilaTix.Repository.Configuration;
using MilaTix.Revit.FramingExtensions4D.Classes.Dimensions;
using MilaTix.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MilaTix.Revit.FramingExtensions4D.Classes.Utils;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate;
using MilaTix.Revit.SmartViews.Mark;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using MilaTix.Licensing;
using MilaTix.Revit.FramingExtensions4D;
using MilaTix.Revit.FramingExtensions4D.Classes.Views.SmartViews;
using MilaTix.Revit.FramingExtensions4D.Frame.Layers;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using Document = Autodesk.Revit.DB.Document;
using MilaTix.Utilities.AppDomainUtils;
using MilaTix.Common;
using MilaTix.Revit.SmartViews.Properties;
using MilaTix.CommonControls.UI.RepositoriesUI.RepositoryManager.Views;
using System.Windows.Controls;
using MilaTix.Revit.FramingDimensioning.DataAccess.Repositories;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers;
using MilaTix.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Manager;

namespace MilaTix.Revit.SmartViews.Starts
{
    /// <summary>
    /// Each instance runs one generation; the mode chosen in the constructor decides which creation
    /// path does the work.
    /// </summary>
    public class SmartViewsGenerate
    {

        /// <summary>
        /// Set only by the constructor. When true, Start passes null persistence to selection so
        /// the stack picker is used, and only StackViewsCreation does any work.
        /// </summary>
        bool _useForStackElements;

        /// <summary>
        /// Static, so it keeps its value across runs in the same session.
        /// ShowStackViewNamePickupWindow builds its suggested next name from it, and it is also
        /// passed to CreateSmartViews and stored in each element's schema.
        /// </summary>
        internal static string _useForStackElementsViewName = "";

        /// <summary>
        /// Filled by Start and read later by NonStackViewCreation, which passes the full original
        /// selection to CreateSmartViews for every host.
        /// </summary>
        List<Element> _selected;

        public SmartViewsGenerate(bool useForStackElements = false)
        {
            _useForStackElements = useForStackElements;
        }

        #region Help Services
        /// <summary>
        /// The current UI selection is tried first, filtered by SmartViewsUpdateSelectionFilter.
        /// Only if that gives nothing is the user asked to pick: a null persistence object (stack
        /// mode) leads to a one-by-one multi pick, otherwise to a single pick. The result can be
        /// empty, is sorted by level and id when it has more than one element, and the UI selection
        /// is cleared in every case.
        /// </summary>
        public static List<Autodesk.Revit.DB.Element> SelectElementsForSmartViews(SmartViewElementDataPerisistance sViewsElDataPerisistance, Autodesk.Revit.UI.UIDocument uiDoc, bool creation = false)
        {

            List<Autodesk.Revit.DB.Element> selected = new List<Autodesk.Revit.DB.Element>();

            var selfilter = new SmartViewsUpdate.SmartViewsUpdateSelectionFilter(sViewsElDataPerisistance, creation);
            selected = uiDoc.GetElementsFromSelection((ISelectionFilter)selfilter);

            if (selected.Count == 0)
            {
                // Start passes null here only in stack mode.
                if (sViewsElDataPerisistance == null)
                {
                    // The stack filter is built from the selection list, which is still empty at
                    // this point.
                    var selfilter2 = new SmartViewsUpdate.SViewsStackMainVectorElementSelectionFilter(selected, false);
                    var statusPromptMessage = Ac.Mui.Localization.GetString("StackViewsElementSelectionMsg");

                    var picker = new MilaTix.Revit.FramingDimensioning.BusinessLogic.Service.ElementPicker(uiDoc, selfilter2);
                    // SelectByOne may return null or an empty set; both leave the list empty.
                    var pEls = picker.SelectByOne();
                    if (pEls != null && pEls.Any())
                    {
                        selected = pEls.ToList();
                    }
                }
                else
                {
                    var picker = new MilaTix.Revit.FramingDimensioning.BusinessLogic.Service.ElementPicker(uiDoc, selfilter);
                    var pEl = picker.PickElement();
                    if (pEl != null)
                    {
                        selected.Add(pEl);
                    }
                }


            }
            // Sorting makes the processing order, and so the report order, follow level and then
            // element id.
            if (selected.Count > 1)
            {
                selected = SortUtilities.SortByLevelAndId(selected);
            }

            // Runs on every path, so the elements the user had selected are no longer highlighted
            // after the command.
            uiDoc.ClearSelection();

            return selected;
        }
        #endregion


        #region StackViews
        /// <summary>
        /// Same folder resolution as the method below, but without the metric/imperial prefix
        /// subfolder.
        /// </summary>
        public static string GetSmartDimensionsAppSettingsPathNoUnits()
        {
            return GetSmartDimensionsAppSettingsPath(false);
        }
        /// <summary>
        /// Resolves the folder that holds the dimensioning rule files. ConfigurePathsController is
        /// set up on a per-user settings folder with the last stored path, and its active location
        /// is written back to the same config key so the next call starts from it. If that location
        /// is blank, the common tool folder is used (or the configured root path, if one is set)
        /// plus the smart-dimension configs folder name. The prefix folder is appended last.
        /// </summary>
        public static string GetSmartDimensionsAppSettingsPath(bool addPrefixMetricImperial = true)
        {
            #region UserFolder
            string settingsAppDataPathTemp = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder(System.IO.Path.Combine(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + " User Settings", "Dimensioning Rule Path Configurations"), true);
            var configurePathsController = MilaTix.CommonControls.Services.ConfigurePathsController.Create()
                                                                                .SetDirectoryPath(settingsAppDataPathTemp)
                                                                                .SetInitialPersonalPath(AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ConfigsSmartViewsDimensioningRulePath", ""));
            string idfPath = configurePathsController.GetActiveLocation();
            // Written back on every call, including calls from DimensionElementStart.
            AppDomainUtils.ConfigAppDomain.SetValue("ApplicationData_ConfigsSmartViewsDimensioningRulePath", idfPath);
            string settingsAppDataPath = idfPath;
            #endregion
            if (string.IsNullOrWhiteSpace(settingsAppDataPath))
            {
                settingsAppDataPath = ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder();

                // The configured root path takes priority over the common tool folder; the folder
                // only serves as the default.
                settingsAppDataPath = AppDomainUtils.ConfigAppDomain.GetValue("ApplicationData_ConfigsRootPath", settingsAppDataPath);
                settingsAppDataPath = System.IO.Path.Combine(settingsAppDataPath,  GLOBAL_PARAMETERS.SDIM_CONFS_FOLDER_NAME);
            }

            if (addPrefixMetricImperial)
            {
                settingsAppDataPath = System.IO.Path.Combine(settingsAppDataPath, GLOBAL_PARAMETERS.CONF_PREFIX);
            }
            return settingsAppDataPath;
        }
        /// <summary>
        /// Does something only in stack mode; otherwise it returns Succeeded and leaves
        /// stackViewHostFv null. In stack mode it replaces the caller's persistence object with a
        /// stack-mode one, asks for a view name, and then has the user pick the direction element,
        /// limited by a filter built from the selected elements. Cancelling either prompt returns
        /// Cancelled before any transaction has started.
        /// </summary>
        private Autodesk.Revit.UI.Result StackViewsFvElementSelection(ref SmartViewElementDataPerisistance elementDataPerisistance, Autodesk.Revit.UI.UIApplication uiApp, List<Element> selected, ref FramingHost stackViewHostFv)
        {
            if (_useForStackElements)
            {
                elementDataPerisistance = new SmartViewElementDataPerisistance(_useForStackElements);
                string viewName = ShowStackViewNamePickupWindow();
                if (!string.IsNullOrEmpty(viewName))
                {
                    // Stored in the static field so the next run can offer an incremented name.
                    _useForStackElementsViewName = viewName;
                }
                else
                {
                    return Result.Cancelled;
                }

                var selfilter = new SmartViewsUpdate.SViewsStackMainVectorElementSelectionFilter(selected, true);
                var statusPromptMessage = Ac.Mui.Localization.GetString("StackViewsDirectionElementSelectionMsg");

                var picker = new MilaTix.Revit.FramingDimensioning.BusinessLogic.Service.ElementPicker(uiApp.ActiveUIDocument, selfilter);
                var PickedEl = picker.PickElementWithStatusPromptMessage(statusPromptMessage);
                if (PickedEl == null)
                {
                    return Result.Cancelled;
                }
                // The picked element's frame vectors are computed right away, because
                // CreateSmartViews receives this host as the direction source.
                stackViewHostFv = new FramingHost(PickedEl);
                SetSmartViewElementMainVectors(stackViewHostFv, uiApp.ActiveUIDocument.Document);
            }

            return Result.Succeeded;
        }
        #endregion

        /// <summary>
        /// Entry point. Returns Cancelled when nothing is selected, no configuration is chosen, or
        /// a stack prompt is cancelled. These exits all happen before the transaction group starts,
        /// so they leave the document untouched.
        /// </summary>
        public Result Start(Autodesk.Revit.UI.UIApplication uiApp)
        {

            Result result = Result.Succeeded;
            // Default persistence object; in stack mode StackViewsFvElementSelection replaces it
            // with a stack-mode one.
            var elementDataPerisistance = new SmartViewElementDataPerisistance();
            // The default manager is used only to preselect a configuration in the dialog; the
            // manager the user picks replaces it.
            var workManager = SmartViewsSetupRepository.GetDefaultSmartViewsWorkShopmanager(uiApp.ActiveUIDocument.Document);
            MessageDialogService ms = new MessageDialogService();


            // Resolved once, with the metric/imperial prefix, and passed to both creation paths
            // for assembly dimensioning.
            string settingsAppDataPath = SmartViewsGenerate.GetSmartDimensionsAppSettingsPath();

            _selected = SelectElementsForSmartViews(_useForStackElements ? null : elementDataPerisistance, uiApp.ActiveUIDocument, creation: true);
            if (_selected == null || _selected.Count == 0)
            {
                return Result.Cancelled;
            }

           var selectedRepo = MilaTix.Revit.SmartViews.Mark.SmartViewsSetupRepository.GetRepository(uiApp.ActiveUIDocument.Document);

            workManager = SmartViewsGenerate.PickConfiguration(workManager, selectedRepo);

             if (workManager == null)
            { 
                return Result.Cancelled;
            }

            // One host per selected element. With IsolateSelected, the hosts are instead the
            // lowest-level subcomponents of the selection.
            List<FramingHost> updHosts = _selected.Select(x => new FramingHost(x)).ToList();
            if (workManager.SmartViewsConfig.IsolateSelected)
            {
                updHosts = _selected.GetAllLowestLevelSubcomonents().Select(x => new FramingHost(x)).ToList();
            }
            #region Set main vectors

            // Vectors are computed before the stack direction pick, so every host has a frame
            // before any view is created.
            foreach (FramingHost framingHost in updHosts)
            {
                SmartViewsGenerate.SetSmartViewElementMainVectors(framingHost, uiApp.ActiveUIDocument.Document);
            }

            FramingHost stackViewHostFv = null;
            // The filter for the direction pick gets the elements behind the hosts, which may be
            // subcomponents rather than the original selection.
            result = StackViewsFvElementSelection(ref elementDataPerisistance, uiApp, updHosts.Select(x=>x.DirectFrameHost).ToList(), ref stackViewHostFv);

            if (result != Result.Succeeded)
            {
                return result;
            }

            #endregion

            // The group wraps all the commit/restart cycles of the helpers. Assimilate merges them
            // into one undo step, and RollBack discards them all.
            TransactionGroup transGrp = new TransactionGroup(uiApp.ActiveUIDocument.Document);
            transGrp.Start();
            // This one Transaction object is committed and started again several times by the
            // helpers. It must be open when each helper returns, because the finally block commits
            // or rolls it back.
            Transaction tr = new Transaction(uiApp.ActiveUIDocument.Document, Ac.Mui.Localization.GetString("cSmartViewsForStackElements"));
            string sMessage = "";
            System.Windows.Media.ImageSource imageSource = null;
            try
            {
                string prgrBarMsg = Ac.Mui.Localization.GetString("MessageProgressBarContent");

                tr.Start();

                List<View> allViewsOfHost = null;
                var elWithCreatedViewsForMessageDialog = new List<ElementId>();
                SmartViewConfig sviewsConfig = workManager.SmartViewsConfig;
                Dictionary<FrameLayerType, List<TotalFrame>> fltFrames = new Dictionary<FrameLayerType, List<TotalFrame>>();


                // Both methods are always called; each one returns at once in the mode it does not
                // handle, so only one of them creates views.
                StackViewsCreation(uiApp, elementDataPerisistance, workManager, settingsAppDataPath, _selected, updHosts, stackViewHostFv, tr, ref imageSource, prgrBarMsg, ref allViewsOfHost, elWithCreatedViewsForMessageDialog, sviewsConfig, fltFrames);

                NonStackViewCreation(uiApp, elementDataPerisistance, workManager, settingsAppDataPath, updHosts, tr, ref imageSource, prgrBarMsg, ref allViewsOfHost, elWithCreatedViewsForMessageDialog, sviewsConfig, fltFrames);

                #region Create Report Message
                // The report lists the ids of the elements that got views. View names are added
                // only when exactly one element got views; allViewsOfHost then holds that host's
                // views, because the helpers replace the list for each host.
                if (elWithCreatedViewsForMessageDialog.Count > 0)
                {
                    sMessage = string.Join(", ", elWithCreatedViewsForMessageDialog);
                    sMessage = string.Format(Ac.Mui.Localization.GetString("ViewsGenerateReport"), sMessage) + Environment.NewLine;

                    if (allViewsOfHost != null && elWithCreatedViewsForMessageDialog.Count == 1)
                    {
                        sMessage += String.Concat(allViewsOfHost.Select(x => x.Name + Environment.NewLine));
                    }
                }
                #endregion

                #region Save Default Configuration
                // The chosen configuration name is saved as the document's default for the next
                // run.
                DefaultConfigurationNameProvider dcnp = SmartViewsSetupRepository.GetRepository(uiApp.ActiveUIDocument.Document).DefaultConfigInfo;
                dcnp.ConfigurationName = workManager.ConfigurationName;
                dcnp.Persist();
                #endregion
            }
            finally
            {
                // When the user stopped the progress bar, the open transaction and the whole group
                // are rolled back. Setting the message to null also suppresses the report dialog.
                if (Progress.WasTerminatedByUser)
                {
                    if (tr.GetStatus() == TransactionStatus.Started)
                    {
                        tr.RollBack();
                    }
                    transGrp.RollBack();
                    sMessage = null;
                }
                else
                {
                    // Otherwise the open transaction is committed and the group is assimilated
                    // into one undo entry.
                    tr.Commit();
                    transGrp.Assimilate();

                }

                // The progress window is hidden whether the run finished or was stopped.
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }


            if (!string.IsNullOrEmpty(sMessage))
            {
                string caption = Ac.Mui.Localization.GetString("ViewsGenerateReportTitle");


                ms.ShowOkDialogWithImage(caption, sMessage, MessageDialogResult.OK, imageSource);


            }


            // Every path that reaches this point has a result of Succeeded, because non-success
            // results return earlier.
            return result;
        }



        /// <summary>
        /// Stack mode only. Views for all hosts are created in one call, named with the stored
        /// stack view name and oriented by the picked direction host. Dimensions, schema data and
        /// tags follow, with a commit and restart between phases so each phase works on the saved
        /// result of the one before. Each selected element gets a schema entry listing all created
        /// views plus all selected elements. The done image is set only when views were created.
        /// </summary>
        private void StackViewsCreation(Autodesk.Revit.UI.UIApplication uiApp, SmartViewElementDataPerisistance elementDataPerisistance, SmartViewsWorkShopmanager conf, string smartDimensionsAppSettingsPath, List<Element> selected, List<FramingHost> frameHosts, FramingHost stackViewHostFv, Transaction tr, ref System.Windows.Media.ImageSource doneImg, string prgrBarMsg, ref List<View> allViewsOfHost, List<ElementId> elWithCreatedViewsForMessageDialog,
            SmartViewConfig sviewsConfig, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames)
        {
            if (_useForStackElements)
            {
                // A stack-mode persistence object is created again here, replacing the parameter
                // locally; the caller's object is not changed.
                elementDataPerisistance = new SmartViewElementDataPerisistance(true);
                Progress.Show(string.Format(Ac.Mui.Localization.GetString("StackViewsCreatingViewsMessageProgressBar"), _useForStackElementsViewName), false, false);
                Progress.ShowCancelButton();

                allViewsOfHost = new List<View>();

                new SmartViewsCreate(uiApp.ActiveUIDocument).CreateSmartViews(ref allViewsOfHost, sviewsConfig, frameHosts, fltFrames, _useForStackElements, _useForStackElementsViewName, stackViewHostFv, tr, selected);

                var mainElems = frameHosts.Select(x => x.DirectFrameHost).ToList();

                // Committing here saves the new views before the dimension managers work on them.
                tr.Commit();
                tr.Start();
                #region Dimensions
                // Any failure in assembly dimensioning is swallowed, so views are still recorded
                // and tagged.
                try
                {
                    var parameterValueFilterProviderFunctions = SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document);




                    new MilaTix.Revit.FramingExtensions4D.Classes.Dimensions.FramingAssemblyDimensionManager<View>(
                                uiApp.ActiveUIDocument,
                                allViewsOfHost,
                                mainElems,
                                sviewsConfig,
                                parameterValueFilterProviderFunctions).
                                    CreateDimensions(tr, smartDimensionsAppSettingsPath);

                }
                catch { }
                // Each view is dimensioned again for each main element. DimensionElementStart
                // skips 3D views by returning Failed.
                if (sviewsConfig.DimensionIsolatedElement)
                {
                    foreach (View view in allViewsOfHost)
                    {
                        foreach (var item in mainElems)
                        {
                            DimensionElementStart(uiApp, item, view);
                        }
                    }
                }
                #endregion Dimensions -------



                foreach (var selectedel in selected)
                {
                    // The id list is rebuilt on each pass with the same content: all created views
                    // followed by all selected elements.
                    List<ElementId> viewIdsl = allViewsOfHost.Select(x => x.Id).ToList();
                    viewIdsl.AddRange(selected.Select(x => x.Id));

                    // Also stores the configuration name, the stack view name and the direction
                    // element id, which needs stackViewHostFv to be set in stack mode.
                    elementDataPerisistance.AddViewIdsSchemaToElement(selectedel, viewIdsl, conf.ConfigurationName, _useForStackElementsViewName, stackViewHostFv.DirectFrameHost.Id);
                }
                tr.Commit();
                tr.Start();

                #region Tags
                var tagsManager = new SmartTagsCreator();
                // Tags are created after the schema commit, in the restarted transaction that
                // Start finally commits.
                tagsManager.FindElementsToTagAndTag(allViewsOfHost, sviewsConfig, tr, uiApp.ActiveUIDocument);
                #endregion Tags -----


                if (allViewsOfHost.Count > 0)
                {
                    doneImg = ImageUtils.BitmapToImageSource(MilaTix.Revit.SmartViews.Properties.Resources.Done64);

                    // The ids of the elements behind the hosts are reported, not the original
                    // selection, which can differ when IsolateSelected is on.
                    elWithCreatedViewsForMessageDialog.AddRange(mainElems.Select(x => x.Id));
                }
            }
        }
        /// <summary>
        /// Per-host mode; returns at once in stack mode. IgnoreIdentical may first remove duplicate
        /// hosts from the list and assign custom view names. Each remaining host then gets its own
        /// views (named by its mark or custom name), its schema entry, a commit, dimensions and
        /// tags. A stop requested by the user is checked before each host, and an early return
        /// leaves the rollback to Start.
        /// </summary>
        private void NonStackViewCreation(Autodesk.Revit.UI.UIApplication uiApp, SmartViewElementDataPerisistance elementDataPerisistance, SmartViewsWorkShopmanager conf, string smartDimensionsAppSettingsPath, List<FramingHost> frameHosts, Transaction tr, ref System.Windows.Media.ImageSource doneImg, string prgrBarMsg, ref List<View> allViewsOfHost, List<ElementId> elWithCreatedViewsForMessageDialog,
            SmartViewConfig sviewsConfig, Dictionary<FrameLayerType, List<TotalFrame>> fltFrames)
        {
            if (_useForStackElements)
            {
                return;
            }
            Dictionary<FramingHost, string> customHostNames = new Dictionary<FramingHost, string>();
            // This changes frameHosts in place, which is Start's updHosts list, so later steps see
            // only the hosts that were kept.
            IgnoreIdentical(uiApp, frameHosts, sviewsConfig, customHostNames);

            foreach (var host in frameHosts)
            {

                // Counts are taken after IgnoreIdentical has filtered the list. For example, the
                // second of 3 remaining hosts passes 2 and 3 to the localized format.
                Progress.SetStatus(string.Format(prgrBarMsg, frameHosts.IndexOf(host) + 1, frameHosts.Count));

                string framingViewName = ParameterUtilsAc.GetMark(host.DirectFrameHost);
                // Custom names come from IgnoreIdentical, where the user resolved identical shapes
                // that have different marks.
                if (customHostNames.ContainsKey(host))
                {
                    framingViewName = customHostNames[host];
                }
                var prgrBarFinalMessage = string.Format(Ac.Mui.Localization.GetString("MessageProgressBar"), framingViewName);


                // Checked before each host, so views already created stay in the open transaction
                // until Start rolls back the whole group.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return;
                }
                Progress.Show(prgrBarFinalMessage, false, false);
                Progress.ShowCancelButton();

                // A new list per host means that, after the loop, only the last host's views
                // remain for Start's report.
                allViewsOfHost = new List<View>();

                // Each call gets a one-host list but the full original selection, and null for the
                // stack direction host.
                new SmartViewsCreate(uiApp.ActiveUIDocument).CreateSmartViews(ref allViewsOfHost, sviewsConfig, new List<FramingHost>() { host }, fltFrames, _useForStackElements, framingViewName, null, tr, _selected);

                List<ElementId> viewIds = allViewsOfHost.Select(x => x.Id).ToList();
                // The view ids are written to the host element before the commit, so they are
                // saved together with the views.
                elementDataPerisistance.AddViewIdsSchemaToElement(host.DirectFrameHost, viewIds, conf.ConfigurationName);
                

                tr.Commit();
                tr.Start();


                var mainElems = new List<Element>() { host.DirectFrameHost };

                // Views in this list are left out of dimensioning and tagging. Nothing is added to
                // it here, so the Except calls below keep every view (Except also drops duplicate
                // entries).
                List<View> allViewsOfHostToDimension = new List<View>();
                #region Dimensions
                // As in stack mode, assembly dimensioning failures are swallowed so that tagging
                // and reporting still run.
                try
                {  
                    var smartDimensionsAvailProviderFunctions = MilaTix.Revit.FramingDimensioning.DataAccess.Repositories.SmartDimensionsAvailableParametersProvider.Create(uiApp.ActiveUIDocument.Document);

                    var allViewsOfHostIDListToDimension = allViewsOfHost.Except(allViewsOfHostToDimension).ToList();

                    new FramingAssemblyDimensionManager<View>(
                                uiApp.ActiveUIDocument,
                                allViewsOfHostIDListToDimension,
                                mainElems,
                                sviewsConfig,
                                smartDimensionsAvailProviderFunctions).
                                     CreateDimensions(tr, smartDimensionsAppSettingsPath);

                }
                catch { }
                // Only this host's element is dimensioned, once per view.
                if (sviewsConfig.DimensionIsolatedElement)
                {
                    foreach (View view in allViewsOfHost.Except(allViewsOfHostToDimension))
                    {
                        DimensionElementStart(uiApp, host.DirectFrameHost, view);
                    }
                }
                #endregion Dimensions -------


                #region Tags
                var TagsManager = new SmartTagsCreator();

                // Tagging runs in the transaction restarted above; it is committed at the next
                // host's commit or by Start.
                TagsManager.FindElementsToTagAndTag(allViewsOfHost.Except(allViewsOfHostToDimension).ToList(), sviewsConfig, tr, uiApp.ActiveUIDocument);
                #endregion Tags -----

                if (allViewsOfHost.Count > 0)
                {
                    doneImg = ImageUtils.BitmapToImageSource(MilaTix.Revit.SmartViews.Properties.Resources.Done64);

                    elWithCreatedViewsForMessageDialog.Add(host.DirectFrameHost.Id);
                }
            }
        }


        /// <summary>
        /// Returns Failed for 3D views and Cancelled for elements that are null or have no
        /// category. Otherwise it returns Succeeded, even when measuring throws, since exceptions
        /// are swallowed. The first rule from the prefixed settings folder is used, or a new
        /// default rule when there are none. A measurer chosen by the element's built-in category
        /// produces dimensions, which are saved only when there are any.
        /// </summary>
        public static Result DimensionElementStart(Autodesk.Revit.UI.UIApplication uiApp, Element element, View view)
        {
            if (view.ViewType == ViewType.ThreeD)
            {
                return Result.Failed;
            }
            if (element?.Category == null)
            {
                return Result.Cancelled;
            }
            // Resolving the path here runs the path controller and rewrites the config key on
            // every call, so once per view and element.
            var settingsAppDataPath = GetSmartDimensionsAppSettingsPath();

            var rules = new MilaTix.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories.ConfigurationFileRepository<MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.ElementMeasureRule>(settingsAppDataPath).Get();
            MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.ElementMeasureRule rule;
            if (rules != null && rules.Count > 0)
            {
                rule = rules.FirstOrDefault();
            }
            else
            {
                rule = new MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.ElementMeasureRule();
            }
            // CutsSettings is filled in so the measurer always receives a settings object, even
            // for a rule file that lacks one.
            if (rule != null && rule.CutsSettings == null)
            {
                rule.CutsSettings = new MilaTix.Revit.FramingDimensioning.BusinessLogic.Model.Rule.CutsSettings();
            }
            try
            {
                var newDims = new ElementMeasurerProviderByBuiltInCategoryAndRules(new DocumentContainer(uiApp, false, true), rule, view)
                                                  .Provide(element)
                                                  .Measure(element);



                if (newDims != null && newDims.Any())
                {
                    var dimensionGroupEntityRepository = new DimensionGroupEntityRepositoryProvider(uiApp, view).Provide();

                    // The dimensions are saved with an empty Guid and the name "none", not tied to
                    // any configuration.
                    var dimPersister = new DimensionPersister(Guid.Empty, "none", dimensionGroupEntityRepository);
                    dimPersister.SaveDimensions(newDims);
                }
            }
            catch (Exception)
            {
            }
            return Result.Succeeded;
        }
        
        
        /// <summary>
        /// Builds a shape signature for an element: the unique edge end points (arcs excluded),
        /// plus the points CurveUtils.GetConnectionPoints gives for the arcs, then every pairwise
        /// distance sorted ascending. n unique points give n(n-1)/2 lengths; for example, 4 corners
        /// of a rectangle give 6 lengths (two of each side and two diagonals). IgnoreIdentical
        /// compares these lists.
        /// </summary>
        private static List<double> CreateLineLengths(Element element)
        {
            List<XYZ> points = new List<XYZ>();

            List<Autodesk.Revit.DB.Curve> curves = element.GetEdgesAsCurves(true);
            curves.ForEach(x =>
            {
                if (x is Autodesk.Revit.DB.Arc) return;
                var p1 = CurveUtils.GetEndPoint(x, 0);
                var p2 = CurveUtils.GetEndPoint(x, 1);
                // IsAlmostEqualTo is used with its default tolerance, so points that nearly
                // coincide are counted once.
                if (!points.Any(y => y.IsAlmostEqualTo(p1))) points.Add(p1);
                if (!points.Any(y => y.IsAlmostEqualTo(p2))) points.Add(p2);
            });
            foreach (var item in CurveUtils.GetConnectionPoints(curves.Where(x => x is Autodesk.Revit.DB.Arc).ToList(), 0.0001))
            {
                if (!points.Any(y => y.IsAlmostEqualTo(item))) points.Add(item);
            }

            var lengths = new List<double>();
            // With zero or one point both loops are skipped and an empty list is returned.
            for (int j = 0; j < points.Count - 1; j++)
            {
                for (int i = j + 1; i < points.Count; i++)
                {
                    lengths.Add(points[j].DistanceTo(points[i]));
                }
            }
            // Sorting makes the signature independent of edge order, so the same shape in another
            // position or orientation gives the same list.
            lengths = lengths.OrderBy(x => x).ToList();
            return lengths;
        }
        /// <summary>
        /// Runs only when IgnoreIdentical is on and there is more than one host. Each host's
        /// signature is stored by element id. The list is then walked from the end; for each host,
        /// all hosts with the same profile are found, and every earlier match is removed so that
        /// one host stands for the group. When the matches have different marks, the user is asked
        /// for a shared view name; cancelling removes the host itself.
        /// </summary>
        void IgnoreIdentical(Autodesk.Revit.UI.UIApplication _uiApp, List<FramingHost> frameHosts, SmartViewConfig sviewsConfig, Dictionary<FramingHost, string> customHostNames)
        {
            if (sviewsConfig.IgnoreIdentical && frameHosts.Count > 1)
            {

                var hostIdToOutlineProps = new Dictionary<ElementId, List<double>>();
                for (int i = 0; i < frameHosts.Count; i++)
                {
                    var hostProps = CreateLineLengths(frameHosts[i].DirectFrameHost);
                        // Dictionary.Add throws if two hosts share an element id.
                        hostIdToOutlineProps.Add(frameHosts[i].DirectFrameHost.Id, hostProps);
                }

                for (int i = frameHosts.Count - 1; i >= 0; i--)
                {

                    // Rebuilt on each pass because earlier passes remove hosts from the list.
                    var hostsL = frameHosts.Select(x => x.DirectFrameHost).ToList();
                    var hostId = frameHosts[i].DirectFrameHost.Id;
                    var idList = FrameHostSameProfileFinder.SViewsFindWithSameProfile(_uiApp.ActiveUIDocument, hostId, hostsL, hostIdToOutlineProps);

                    if (idList.Count > 1)
                    {
                        // The prompt appears only when at least one match has a different mark; if
                        // all the marks are equal, the host keeps its own mark as the view name.
                        if (idList.Any(x => ParameterUtilsAc.GetMark(x) != ParameterUtilsAc.GetMark(frameHosts[i].DirectFrameHost)))
                        {
                            string customName = ShowIgnoreIdenticalElementsViewNamePickupWindow(idList);
                            if (string.IsNullOrEmpty(customName))
                            {
                                // The host is removed when the name prompt is cancelled; the loop
                                // below still removes its earlier matches, so the whole group is
                                // skipped.
                                hostIdToOutlineProps.Remove(frameHosts[i].DirectFrameHost.Id);
                                frameHosts.RemoveAt(i);
                            }
                            else
                            {
                                customHostNames.Add(frameHosts[i], customName);
                            }
                        }

                        // i is decremented for each removal so that it still points at the same
                        // host after the shift. Example: with [A,B,C] where A matches C, at i=2
                        // the element A at j=0 is removed, i becomes 1 (C's new index), and the
                        // outer loop then moves on to B at 0.
                        for (int j = i - 1; j >= 0; j--)
                        {
                            // Ids are compared by numeric value rather than by ElementId
                            // reference.
                            if (idList.Any(x => x.Id.IntOrLong() == frameHosts[j].DirectFrameHost.Id.IntOrLong()))
                            {
                                hostIdToOutlineProps.Remove(frameHosts[j].DirectFrameHost.Id);
                                frameHosts.RemoveAt(j);
                                i--;
                            }
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Does something only if at least one view is a callout. Each non-callout view whose first
        /// matching config item (with CreateFreeView set) has a rotation other than NoRotation is
        /// appended to the caller's list. Views are matched to config items with UniqueComparer.
        /// </summary>
        public static void FindParentViewsForCallouts(SmartViewsWorkShopmanager conf, List<View> allViewsOfHost, List<View> viewsToExcept)
        {
            // if callouts is used as parent view, should not create dimensions for it
            if (allViewsOfHost.Any(x => ViewUtils.IsViewCallout(x)))
            {
                foreach (var view in allViewsOfHost)
                {
                    var fltConfigItem = conf.SmartViewsConfig.AssemblyViewConfigItems.Where(x => UniqueComparer.IsEqual(x, view)).FirstOrDefault(x => x.CreateFreeView);
                    if (fltConfigItem != null &&
                        fltConfigItem.ViewSectionRotationType != ViewSectionRotation.NoRotation &&
                        !ViewUtils.IsViewCallout(view))
                        viewsToExcept.Add(view);
                }
            }
        }

        /// <summary>
        /// Lists the marks of the identical elements and suggests the first element's mark as the
        /// name. Returns the entered text only on OK with a non-empty value, otherwise null, which
        /// IgnoreIdentical treats as a request to drop the host.
        /// </summary>
        private string ShowIgnoreIdenticalElementsViewNamePickupWindow(List<Element> identicalElems)
        {
            bool _noValueSelected = true;
            GetValue getVal = new GetValue(true);
            getVal.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Line breaks are removed from the localized title: "\r\n" pairs are dropped and
            // single "\n" become spaces.
            string viewHeader = Localization.GetString("cSmartViewsForStackElements").Replace("\r\n", "").Replace('\n', ' ');
            string viewContent =
            Localization.GetString("IdenticalelementsHasDifferentMarkValues");

            string fss = ParameterUtilsAc.GetMark(identicalElems.FirstOrDefault());
            viewContent +=  string.Join(", ", identicalElems.Select(x => ParameterUtilsAc.GetMark(x))) + Environment.NewLine;
            viewContent += Localization.GetString("IdentElementsWhatShouldBeViewName");
            string buttontextOk = Localization.GetString("OkIdenticalElements");
            string textBoxTooltip = Localization.GetString("IdenticalElementsSetViewMarkName");
            var res = getVal.ShowDialog(viewHeader, viewContent, fss, buttontextOk, textBoxTooltip, _noValueSelected);

            if ((res ?? false) && !string.IsNullOrEmpty(getVal.UserValue))
            {
                return getVal.UserValue;
            }
            return null;
        }

        /// <summary>
        /// Suggests a name for the next stack by incrementing the trailing number of the previous
        /// one. For example, "Stack 12" gives 13, so the suggestion is "Stack 13", and "A007" gives
        /// 7 and becomes "A008". A name without trailing digits gives 0, the regex finds no "0" at
        /// the end, and the name is suggested unchanged. Returns the entered value on OK, or null
        /// on cancel or empty input.
        /// </summary>
        private string ShowStackViewNamePickupWindow()
        {
            bool _noValueSelected = true;
            GetValue getVal = new GetValue(true);
            string viewHeader = Localization.GetString("cSmartViewsForStackElements").Replace("\r\n", "").Replace('\n', ' ');
            string viewContent = Localization.GetString("cSmartViewsNameForStackElements");

            string viewNumber = "";

            getVal.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            try
            {
                // Only after a stack name has been set earlier in this session, because the field
                // is static.
                if (!string.IsNullOrEmpty(_useForStackElementsViewName))
                {
                    int num = 0;
                    int pow = 0; //reverced number

                    // Reads digits from the end; the power of 10 grows with each digit and stops
                    // at the first non-digit.
                    foreach (var j in _useForStackElementsViewName.Reverse())
                    {

                        if (!Char.IsDigit(j)) break;
                        num += (j - '0') * (int)Math.Pow(10, pow++);

                    }
                    // Only the trailing digits are replaced, since the pattern is anchored to the
                    // end of the name.
                    viewNumber = Regex.Replace(_useForStackElementsViewName, $"{Regex.Escape(num.ToString())}$", $"{(++num).ToString()}");
                }
            }
            catch
            {
                // Any failure while building the suggestion leaves the text box empty instead of
                // stopping the prompt.
                viewNumber = "";
            }
            string buttontextOk = Localization.GetString("StackViewNameBtnOkText");
            string textBoxTooltip = Localization.GetString("StackViewNameBtnOkTextTooltip");
            var resut = getVal.ShowDialog(viewHeader, viewContent, viewNumber, buttontextOk, textBoxTooltip, _noValueSelected);



            if (resut ?? false)
            {
                if (!string.IsNullOrEmpty(getVal.UserValue))
                {
                    return getVal.UserValue;
                }
            }
            return null;
        }



        #region Help Support
        /// <summary>
        /// Shows the configuration selection window with all the repository's configurations,
        /// preselecting the one whose name matches the current configuration. Returns the chosen
        /// configuration's manager on OK, and null on cancel or on any exception, including a null
        /// current configuration. Start treats null as a cancel.
        /// </summary>
        internal static SmartViewsWorkShopmanager PickConfiguration(SmartViewsWorkShopmanager CurrentConfig,
            SmartViewsSetupRepository smartViewsSetupRepository)
        {
            try
            {
                var setupWindow = new ConfigSelectionMainView();
                var mainVm = new ConfigSelectionMainVM<DeserializedObjectFromFile<SmartViewsWorkShopmanager>>(setupWindow);

                mainVm.CurrentConfig = smartViewsSetupRepository.Configurations.FirstOrDefault(x => x.Item.ConfigurationName == CurrentConfig.ConfigurationName);
                mainVm.AvailableConfigurations = smartViewsSetupRepository.Configurations;
                setupWindow.Title = Localization.GetString("SelectSmartViewsConfiguration");
                setupWindow.DataContext = mainVm;

                bool? dialogResult = setupWindow.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // The selection is read back from the window's DataContext after it closes.
                    return (setupWindow.DataContext as ConfigSelectionMainVM<DeserializedObjectFromFile<SmartViewsWorkShopmanager>>)?.CurrentConfig?.Item;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Computes a host's frame vectors only when it has no parent or no usable Fv normal;
        /// otherwise it leaves Fv unchanged. Reinforcement uses its own normal or its host's frame.
        /// Other elements use, in order: facing/hand for family instances, run paths for stairs,
        /// railing paths, and otherwise the location line. Z is always the third axis, and when no
        /// branch sets directions, zero X and Y vectors are used.
        /// </summary>
        public static void SetSmartViewElementMainVectors(FramingHost framingHost, Document doc)
        {
            if (framingHost.ParentHost == null || framingHost.Fv == null || framingHost.Fv.Normal == null)
            {
                var element = framingHost.DirectFrameHost;
                XYZ XDirection = XYZ.Zero;
                XYZ YDirection = XYZ.Zero;
                if (element is PathReinforcement || element is AreaReinforcement || element is FabricSheet || element is Rebar || element is RebarInSystem)
                {
                    var ris = element as RebarInSystem;
                    if (ris != null)  // REBAR IN SYSTEM - NORMAL
                    {
                        var normal = ris.Normal;

                        // Y is Z crossed with the normal, a horizontal vector perpendicular to the
                        // normal.
                        framingHost.Fv = new FrameVectors(FrameVectorBase.Create(normal, XYZ.BasisZ.CrossProduct(normal), XYZ.BasisZ));
                        return;
                    }
                    else
                    {
                        var rbr = element as Rebar;
                        if (rbr != null) // REBAR NORMAL
                        {
                            var normal = RebarUtils.GetRebarNormal(rbr);

                            // A vertical normal would make the cross product zero, so Y is used
                            // instead. For example, normal (0,0,1) becomes (0,1,0), and Z×Y gives
                            // (-1,0,0).
                            if (normal.IsAlmostEqualTo(XYZ.BasisZ))
                            {
                                normal = XYZ.BasisY;
                            }
                            var outOfPlane = XYZ.BasisZ.CrossProduct(normal);
                            var fv = FrameVectorBase.Create(normal, outOfPlane, XYZ.BasisZ);

                            framingHost.Fv = new FrameVectors(fv);
                            return;
                        }
                        else // REBAR IN HOST ELEMENT
                        {
                            // Other reinforcement types take their host's frame; a fabric sheet
                            // without a host from GetHost is looked up through its HostId.
                            var host = element.GetHost();
                            if (host == null)
                            {
                                var fp = element as FabricSheet;
                                if (fp!=null)
                                {
                                    var hid = fp.HostId;
                                    if(hid!=null)
                                    {
                                        host = doc.GetElement(hid);
                                    }
                                }
                            }
                            
                            if (host != null)
                            {
                                var frHost = new FramingHost(host);
                                if (frHost.Fv != null && frHost.Fv.Normal != null)
                                {
                                    framingHost.Fv = frHost.Fv;
                                    return;
                                }
                                else
                                {
                                    // The host has no usable normal, so the branches below derive
                                    // the vectors from the host instead.
                                    element = host;
                                }
                            }

                        }
                    }
                }

                if (element is FamilyInstance)
                {
                    XDirection = (element as FamilyInstance).FacingOrientation;

                    // For facing (1,0,0), Y = Z×X = (0,1,0). It is zero when the facing points
                    // straight up or down.
                    YDirection = XYZ.BasisZ.CrossProduct(XDirection);

                    if (YDirection.IsAlmostEqualTo(XYZ.Zero, 1e-06)) // FACING POINTS UP OR DOWN
                    {
                        YDirection = (element as FamilyInstance).HandOrientation;
                        XDirection = XYZ.BasisZ.CrossProduct(YDirection);
                    }
                    // For a level, right-handed pair this product is ±Z; for the example above,
                    // Y×X is (0,0,-1).
                    var plusMinusZ = YDirection.CrossProduct(XDirection);

                    // A tilted facing makes the product something other than ±Z, so the frame is
                    // rebuilt from Get2DVector of the hand orientation.
                    if(!plusMinusZ.IsAlmostEqualTo(XYZ.BasisZ) && !plusMinusZ.IsAlmostEqualTo(XYZ.BasisZ.Negate()))
                    {
                        YDirection = (element as FamilyInstance).HandOrientation.Get2DVector();
                        XDirection = XYZ.BasisZ.CrossProduct(YDirection);
                    }

                }
                else if (element is Autodesk.Revit.DB.Architecture.Stairs)
                {
                    var filter = new ElementClassFilter(typeof(StairsRun));
                    List<ElementId> stairRunIds = element.GetDependentElements(filter).ToList();
                    // When several runs have a straight first path segment, the last one decides.
                    foreach (var stairRunId in stairRunIds)
                    {
                        Element stairRun = doc.GetElement(stairRunId);
                        if (stairRun is StairsRun)
                        {
                            var stairsLocationLine = (stairRun as StairsRun).GetStairsPath().FirstOrDefault() as Line;
                            if (stairsLocationLine != null)
                            {
                                XDirection = stairsLocationLine.Direction;
                                YDirection = XYZ.BasisZ.CrossProduct(XDirection);
                            }
                        }
                    }
                }
                else if ((element is Autodesk.Revit.DB.Architecture.Railing) || (LocationUtils.GetVectorOfElementLocationLine(element).Normalize().IsZeroLength()))
                {
                    var filter = new ElementClassFilter(typeof(Railing));
                    List<ElementId> railingIds = element.GetDependentElements(filter).ToList();
                    foreach (var railingId in railingIds)
                    {
                        Element railing = doc.GetElement(railingId);
                        if (railing is Autodesk.Revit.DB.Architecture.Railing)
                        {
                            var railingLocationLine = (railing as Autodesk.Revit.DB.Architecture.Railing).GetPath().FirstOrDefault() as Line;
                            if (railingLocationLine != null)
                            {
                                XDirection = railingLocationLine.Direction;
                                YDirection = XYZ.BasisZ.CrossProduct(XDirection);
                            }
                        }
                    }
                }
                else if (!LocationUtils.GetVectorOfElementLocationLine(element).Normalize().IsZeroLength())
                {
                    // Y follows the location line and X = Y×Z. For a line along (1,0,0), X is
                    // (0,-1,0). An upward vertical line gets the fixed pair X=(0,1,0), Y=(1,0,0).
                    YDirection = LocationUtils.GetVectorOfElementLocationLine(element).Normalize();
                    XDirection = (YDirection.CrossProduct(XYZ.BasisZ)).Normalize();
                    if (YDirection.IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        YDirection = XYZ.BasisX;
                        XDirection = XYZ.BasisY;
                    }
                }

                // If no branch set directions, X and Y are still zero here and are stored that
                // way.
                framingHost.Fv = new FrameVectors(FrameVectorBase.Create(XDirection, YDirection, XYZ.BasisZ));
                return;
            }

        }

        #endregion
    }
}
