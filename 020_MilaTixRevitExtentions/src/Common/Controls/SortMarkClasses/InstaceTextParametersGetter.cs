/*
 * Lets a Revit user pick an instance parameter of one or more categories from a list dialog, or
 * create and bind a new shared parameter when none fits. Collector methods scan the elements of
 * the category, keep the first acceptable parameter found under each name, and filter by
 * visibility, write access, data type, storage type or shared status. PrepareDataTable or
 * PrepareDataTableForSortMark turns that name-keyed dictionary into rows, with a create-shared
 * entry on top. The picker methods show the dialog and return the chosen name. Choosing the create
 * entry routes through CreateSharedParameterUi to CreateNewSharedParamter, which writes to a
 * shared parameter file chosen by a configuration flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;

using Autodesk.Revit.DB;

using MilaTix.Common.Model;
using MilaTix.CommonControls.UI.GetValueViews;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.Common.Forms;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.Utilities;
using MilaTix.Utilities.Extensions;
using MilaTix.ElementUtils;
using MilaTix.Wpf.Extensions.ValidationRules;
using static MilaTix.Utilities.AppDomainUtils.ConfigAppDomain;
using static MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses.AdditionalCalculatedParamInfoUtils;
using Ac.Mui;
using Localization = Ac.Mui.Localization;

namespace MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses
{
    /// <summary>
    /// Holds only static members and keeps no state between calls, apart from the public
    /// shared-file name field.
    /// </summary>
    public class InstaceTextParametersGetter
    {
        /// <summary>
        /// File name passed to SharedParameters.CreateSharedParametersNew when the configuration
        /// does not ask for the document's current shared parameter file, or when that file name is
        /// blank. The field is public and not readonly, so any caller can change it for every later
        /// creation.
        /// </summary>
        public static string tools4RevitSharedFile = "T4R_SharedParameters.txt";

        /// <summary>
        /// Convenience overload for callers that need only the display name. It passes a local
        /// throwaway for the ref argument and returns the same result as the full overload.
        /// </summary>
        public static string GetTextParameter(Document doc, Category category, string sharedParameterGroup = "SortMark")
        {
            var internalName = "";
            return GetTextParameter(doc, category, ref internalName, sharedParameterGroup);
        }

        /// <summary>
        /// Shows a picker of writable, visible text instance parameters for the category. It
        /// returns the chosen name, or "" when the dialog is cancelled or a later step throws.
        /// Through internalName it also reports the built-in enum name when the choice is a
        /// built-in parameter, and the display name otherwise.
        /// </summary>
        public static string GetTextParameter(Document doc, Category category, ref string internalName, string sharedParameterGroup = "SortMark", string formCaption = null, int formWidth = 0, string msg = "")
        {
            // The group passed in is replaced here, so a shared parameter created from this picker
            // goes into the group named by GetComponentName().
            sharedParameterGroup = GetComponentName();
            // Only parameters whose data type equals the text spec are offered. Read-only and
            // hidden parameters are dropped by the collector.
            var allParameters = GetAllVisibleInstanceParameters(doc, category, SpecTypeId.String.Text);

            // The list comes back sorted by name, with the create-shared entry inserted first.
            var preapredParameters = PrepareDataTable(allParameters);
            var selectParameterForm = new SelectItemWithListViewShower<ParameterInfo>(preapredParameters,
                Localization.GetString("SelectParameterForm"), true);
            var selectedParameter = selectParameterForm.Show(100);
            // A null selection returns before internalName is touched, so the caller's value
            // survives a cancelled dialog.
            if(selectedParameter == null) return string.Empty; 
            try
            {
                // Starts from the display name. It is replaced only when the create-shared entry
                // was picked.
                var resultParameterName = selectedParameter.Name;
                //Проверяем на пункт создания общего параметра
                if (selectedParameter.Uid == CreateSharedParamGuid)
                {
                    // The pseudo-entry is recognised by its Uid, not by its text. The name typed
                    // in the creation dialog becomes the result, or "" if that dialog is
                    // cancelled.
                    resultParameterName = CreateSharedParameterUi(doc, category, SpecTypeId.String.Text,
                        sharedParameterGroup);
                }
                // For a built-in parameter, the enum name is looked up in the dictionary under the
                // result name and converted with ToString(). A name missing from allParameters
                // throws KeyNotFoundException, which the catch below turns into a "" return.
                internalName = selectedParameter.BuiltinParam != BuiltInParameter.INVALID
                    ? allParameters[resultParameterName].BuiltinParam.ToString()
                    : resultParameterName;

                return resultParameterName;
            }
            catch
            {

            }
            // Reached only after an exception, in which case internalName can still hold the
            // caller's value.
            return "";
        }
        
        /// <summary>
        /// Wraps one category in a list. A null category gives a null list, which
        /// CreateNewSharedParamter reads as "bind to every category in the document that allows
        /// bound parameters".
        /// </summary>
        public static string CreateSharedParameterUi(Document doc, Category cat, ForgeTypeId paramType, string sharedParameterGroup = "SortMark")
        {
            var categoryList = cat != null ? new List<Category> { cat } : null;
            return CreateSharedParameterUi(doc, categoryList, paramType, sharedParameterGroup);
        }

        /// <summary>
        /// Asks for a name and a parameter group in a WPF dialog, then creates and binds the shared
        /// parameter. It returns the entered name when the dialog is confirmed, and "" otherwise.
        /// </summary>
        public static string CreateSharedParameterUi(Document doc, List<Category> cats, ForgeTypeId paramType, string sharedParameterGroup = "SortMark")
        {
            var groups = new List<DisplayModel<ForgeTypeId>>();
            // Only the three groups from GetArchitecturalParametersGroup are offered, each shown
            // with its Revit label and carrying its ForgeTypeId as the value.
            GetArchitecturalParametersGroup().ForEach(x => groups.Add(x.ToDisplayModel(LabelUtils.GetLabelForGroup(x))));
            var viewModel = GetValueComboboxWithTextViewModel<string, ForgeTypeId>.Create(groups);
            // The validation rule stops the dialog from accepting an empty name and shows the
            // localized message instead.
            viewModel = viewModel.SetTextValueValidation(new StringNotEmptyValidationRule
            {
                EmptyStringMessage = Localization.GetString("messagePleaseEnterName")
            });
            viewModel.TextValueLabel = Localization.GetString("globalCaptionSharedParameterName") + ":";
            viewModel.ComboboxLabel = Localization.GetString("globalCaptionSharedParameterGroup") + ":";
            viewModel.TextValueWatermark = Localization.GetString("globalCaptionParameterName") + "...";
            var inputForm = GetValueComboboxWithText.Create(viewModel) as Window;
            inputForm.Title = Localization.GetString("globalCaptionCreateSharedParameter");
            // ShowDialog returns a nullable bool. Only an explicit true creates the parameter, so
            // closing or cancelling the window both give "".
            var result = inputForm.ShowDialog();
            if (result != null && result.Value)
            {
                // SelectedItem.Value is the ForgeTypeId of the chosen Revit group.
                // sharedParameterGroup names the group inside the shared parameter file, and cats
                // decides the binding.
                CreateNewSharedParamter(doc, viewModel.TextValue, viewModel.SelectedItem.Value, sharedParameterGroup,
                    paramType, cats);
                // The typed name is also the name of the new definition, so callers can find the
                // created parameter by this string.
                return viewModel.TextValue;
            }
            return "";
        }

        /// <summary>
        /// Same picker flow as GetParameter, but the collector used here has no data-type filter,
        /// so writable visible instance parameters of every type are listed. parameterType only
        /// matters if the user chooses to create a new shared parameter. A blank group falls back
        /// to GetComponentName().
        /// </summary>
        public static string GetAllVisibleNotReadOnlyParameters(Document doc, Category category, string sharedParameterGroup = "", ForgeTypeId parameterType = null, string caption = "")
        {
            // Defaults the type of a newly created shared parameter to text.
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = GetComponentName();
            // The untyped collector overload does not compare data types.
            var allParameters = GetAllVisibleInstanceParameters(doc, category);

            var preapredParameters = PrepareDataTable(allParameters);
            // A blank caption falls back to the localized default title.
            var captionName = string.IsNullOrWhiteSpace(caption) ? Localization.GetString("SelectParameterForm") : caption;
            var selectParameterForm = new SelectItemWithListViewShower<ParameterInfo>(preapredParameters, captionName, true);
            var selectedParameter = selectParameterForm.Show(100);
            // A cancelled picker returns "" without creating anything.
            if (selectedParameter == null) return string.Empty;
            try
            {
                // The display name is the result unless the create-shared entry was chosen.
                var resultParameterName = selectedParameter.Name;
                //Проверяем на пункт создания общего параметра
                if (selectedParameter.Uid == CreateSharedParamGuid)
                {
                    // The new parameter is bound to this single category, or to all categories
                    // allowing bindings when category is null.
                    resultParameterName = CreateSharedParameterUi(doc, category, parameterType,
                        sharedParameterGroup);
                }
                // Returns the existing or newly created name. "" means the creation dialog was
                // cancelled.
                return resultParameterName;
            }
            catch
            {

            }
            // Reached only when the selection handling throws.
            return "";
        }

        /// <summary>
        /// Picker restricted to instance parameters whose data type equals parameterType, which
        /// defaults to text. The same type is used if a new shared parameter is created from the
        /// list.
        /// </summary>
        public static string GetParameter(Document doc, Category category, string sharedParameterGroup = "",
            ForgeTypeId parameterType = null)
        {
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = GetComponentName();
            // The type filter is applied here, so a non-text parameterType lists only parameters
            // of that spec.
            var allParameters = GetAllVisibleInstanceParameters(doc, category, parameterType);

            var preapredParameters = PrepareDataTable(allParameters);
            var selectParameterForm = new SelectItemWithListViewShower<ParameterInfo>(preapredParameters,
                Localization.GetString("SelectParameterForm"), true);
            var selectedParameter = selectParameterForm.Show(100);
            // A null selection means no choice was made, and "" is returned.
            if (selectedParameter == null) return string.Empty;
            try
            {
                var resultParameterName = selectedParameter.Name;
                //Проверяем на пункт создания общего параметра
                if (selectedParameter.Uid == CreateSharedParamGuid)
                {
                    // The new parameter gets parameterType and is bound to the single category.
                    resultParameterName = CreateSharedParameterUi(doc, category, parameterType,
                        sharedParameterGroup);
                }
                // Returns the chosen or created name.
                return resultParameterName;
            }
            catch
            {

            }
            // Reached only when handling the selection throws.
            return "";
        }

        /// <summary>
        /// Multi-category variant. Parameters from all listed categories are pooled and the first
        /// occurrence of each name wins. This collector does not filter by data type, so
        /// parameterType only shapes a newly created shared parameter.
        /// </summary>
        public static string GetParameter(Document doc, List<Category> categorys, string sharedParameterGroup = "",
            ForgeTypeId parameterType = null)
        {
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = GetComponentName();
            // Neither onlyShared nor notEnumerated is set, so built-in and project parameters
            // appear alongside shared ones.
            var allParameters = GetAllVisibleInstanceParameters(doc, categorys);

            var preapredParameters = PrepareDataTable(allParameters);
            var selectParameterForm = new SelectItemWithListViewShower<ParameterInfo>(preapredParameters,
                Localization.GetString("SelectParameterForm"), true);
            var selectedParameter = selectParameterForm.Show(100);
            // A cancelled picker returns "".
            if (selectedParameter == null) return string.Empty;
            try
            {
                var resultParameterName = selectedParameter.Name;
                //Проверяем на пункт создания общего параметра
                if (selectedParameter.Uid == CreateSharedParamGuid)
                {
                    // The whole list is passed on, so a new parameter is bound to each listed
                    // category that allows bound parameters.
                    resultParameterName = CreateSharedParameterUi(doc, categorys, parameterType,
                        sharedParameterGroup);
                }
                // Returns the chosen or created name.
                return resultParameterName;
            }
            catch
            {

            }
            // Reached only when handling the selection throws.
            return "";
        }

        /// <summary>
        /// Shared-only picker. The collector is called with onlyShared set to true, so only shared,
        /// writable, visible parameters of parameterType are listed. The create-shared entry is
        /// still offered at the top.
        /// </summary>
        public static string GetParameterOnlyShared(Document doc, Category category, string sharedParameterGroup = "", ForgeTypeId parameterType = null, string caption = "", bool onlyShared = false, string columnHeader = "")
        {
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            if (string.IsNullOrWhiteSpace(sharedParameterGroup)) sharedParameterGroup = GetComponentName();
            // The fourth argument true makes the collector add a parameter only when
            // param.IsShared is true.
            var allParameters = GetAllVisibleInstanceParameters(doc, category, parameterType, true);

            var preapredParameters = PrepareDataTable(allParameters);
            // A blank caption falls back to the localized default title.
            var captionName = string.IsNullOrWhiteSpace(caption) ? Localization.GetString("SelectParameterForm") : caption;
            var selectParameterForm = new SelectItemWithListViewShower<ParameterInfo>(preapredParameters, captionName, true);
            var selectedParameter = selectParameterForm.Show(100);
            // A cancelled picker returns "".
            if (selectedParameter == null) return string.Empty;
            try
            {
                var resultParameterName = selectedParameter.Name;
                //Проверяем на пункт создания общего параметра
                if (selectedParameter.Uid == CreateSharedParamGuid)
                {
                    // A created parameter is bound to this category using parameterType.
                    resultParameterName = CreateSharedParameterUi(doc, category, parameterType,
                        sharedParameterGroup);
                }
                // Returns the chosen or created name.
                return resultParameterName;
            }
            catch
            {

            }
            // Reached only when handling the selection throws.
            return "";
        }

        /// <summary>
        /// Double-click handler wired up in GetParameterForSortMark. It marks the hosting form's
        /// result as OK and closes it, so ShowDialog returns OK with the clicked row still
        /// selected. It expects sender to be a DataGridView placed on a form.
        /// </summary>
        public static void FormShowData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            //1. Find clicked dataGrid
            DataGridView cDataGridView = sender as DataGridView;
            //2. Set DialogResult for find form
            cDataGridView.FindForm().DialogResult = DialogResult.OK;
            //3. Close Form
            cDataGridView.FindForm().Close();
        }

        

        /// <summary>
        /// Reads the configuration flag that decides which shared parameter file receives new
        /// parameters. A missing key yields the default "false". Any value bool.Parse cannot read,
        /// such as "yes", also ends as false through the catch.
        /// </summary>
        private static bool IfToUseCurrentSharedFile()
        {
            try
            {
                // bool.Parse accepts only "true" or "false", ignoring case and surrounding white
                // space.
                return bool.Parse(GetValue("MilaTix.Revit.Extentions.UseCurrentSharedFile", "false"));
            }
            catch (Exception exception)
            {

            }
            return false;
        }
        /// <summary>
        /// Builds one shared parameter definition and hands it to
        /// SharedParameters.CreateSharedParametersNew. sharedParameterGroup is the group inside the
        /// shared parameter file, parameterGroup is the Revit group the parameter appears under,
        /// and the category set decides which categories the parameter is bound to.
        /// </summary>
        private static void CreateNewSharedParamter(Document doc, string parameterName, ForgeTypeId parameterGroup, string sharedParameterGroup = "SortMark", ForgeTypeId parameterType = null, List<Category> defaultCategorys = null)
        {
            // Defaults to a text parameter when no type is given.
            if (parameterType == null) parameterType = SpecTypeId.String.Text;
            //Create paramter and add to file

            //Add to all cats

            var categs = doc.Settings.Categories;
            // Collects the categories the new parameter will be bound to.
            var bindList = new CategorySet();
            // With no list given, every BuiltInCategory value is tried, and those the document has
            // that allow bound parameters are kept. get_Item throws for some values, and the catch
            // lets the loop carry on with the rest.
            if (defaultCategorys == null)
            {
                foreach (BuiltInCategory cat in Enum.GetValues(typeof(BuiltInCategory)))
                {
                    try
                    {
                        var checkCat = categs.get_Item(cat);
                        if (checkCat != null && checkCat.AllowsBoundParameters)
                        {
                            bindList.Insert(checkCat);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            else
            {
                // With a list given, null entries and categories that do not allow bound
                // parameters are skipped. If none remain, the set passed on is empty.
                foreach (var checkCat in defaultCategorys)
                {
                    if (checkCat != null && checkCat.AllowsBoundParameters)
                    {
                        bindList.Insert(checkCat);
                    }
                }
            }
            // The dictionary is keyed by the parameter name and holds exactly one entry here.
            var paramList = new Dictionary<string, SharedParameters.Definition>();
            paramList[parameterName] = new SharedParameters.Definition(parameterName, parameterType,
                bindList, parameterGroup);
            // With the flag off, the parameter goes into the file named by tools4RevitSharedFile.
            if (!IfToUseCurrentSharedFile())
            {
                SharedParameters.CreateSharedParametersNew(doc, tools4RevitSharedFile, sharedParameterGroup, paramList);
            }
            else
            {
                // With the flag on but no shared parameter file set in the application, it falls
                // back to the same default file and returns.
                if (string.IsNullOrWhiteSpace(doc.Application.SharedParametersFilename))
                {
                    SharedParameters.CreateSharedParametersNew(doc, tools4RevitSharedFile, sharedParameterGroup,
                        paramList);
                    return;
                }
                // Otherwise the document's current shared parameter file is used, with three extra
                // arguments passed as false, false and true.
                SharedParameters.CreateSharedParametersNew(doc, doc.Application.SharedParametersFilename, sharedParameterGroup, paramList, false, false, true);
            }
        }

        //Метод подготовки данных для ListView
        public static SelectItemViewModel<ParameterInfo> PrepareDataTable(Dictionary<string, ParameterInfo> allParameters, bool addCreateShared = true)
        {
            // Each entry uses the dictionary key as both id and display name, and entries are
            // sorted by name. For keys "Mark", "Comments" and "Area", the list becomes Area,
            // Comments, Mark, before the create entry is added.
            var list = allParameters.Select(x => x.Value.ToDisplayModel(x.Key, x.Key))
                .OrderBy(x => x.Name)
                .ToList();
            if (addCreateShared)
            {
                var createSharedParam = ConstructCreateSharedParamParameterInfo();
                // Inserted at index 0 after sorting, so it stays first whatever the names are. Its
                // Uid becomes the item id that the picker methods compare with
                // CreateSharedParamGuid.
                list.Insert(0, new DisplayModel<ParameterInfo>(createSharedParam.Uid, createSharedParam.Name, createSharedParam));
            }
            // The view model wraps the list in this order, so the dialog shows the create entry
            // first.
            return new SelectItemViewModel<ParameterInfo>(list);
        }

        /// <summary>
        /// Untyped collector. It returns every writable parameter of the category's elements, keyed
        /// by definition name, with the first acceptable occurrence winning. Visibility is checked
        /// for internal and external definitions; other definition kinds are added without that
        /// check.
        /// </summary>
        public static Dictionary<string, ParameterInfo> GetAllVisibleInstanceParameters(Document doc, Category category)
        {
            Dictionary<string, ParameterInfo> result = new Dictionary<string, ParameterInfo>();
            // Elements are scanned in the order GetElementsOfCategory returns them, which decides
            // which same-named parameter wins.
            foreach (var elem in doc.GetElementsOfCategory(category))
            {
                if (elem != null)
                {
                    foreach (Parameter param in elem.ParametersSet())
                    {
                        try
                        {
                            // The name check comes before the read-only check, so a read-only or
                            // hidden first occurrence does not block a writable, visible parameter
                            // of the same name found later.
                            if (!result.ContainsKey(param.Definition.Name) && !param.IsReadOnly)
                            {
                                if (param.Definition is InternalDefinition)
                                {
                                    if (((InternalDefinition)param.Definition).Visible)
                                    {
                                        result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                    }

                                }
                                else if (param.Definition is ExternalDefinition)
                                {
                                    if (((ExternalDefinition)param.Definition).Visible)
                                    {
                                        result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                    }

                                }
                                else
                                {
                                    // Definitions that are neither internal nor external have no
                                    // visibility flag to test.
                                    result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                }
                            }
                        }
                        catch (Exception exception)
                        {

                        }
                    }
                }
            }
            // Without elements in the category, the dictionary is empty and the picker shows only
            // the create entry.
            return result;
        }

        /// <summary>
        /// Typed collector. It keeps writable, visible instance parameters whose data type equals
        /// parameterType. onlyShared keeps only shared ones, and notEnumerated drops negative ids.
        /// includeSharedParametersSearch adds shared parameters reported by ParameterInfo without
        /// needing an element that carries them.
        /// </summary>
        public static Dictionary<string, ParameterInfo> GetAllVisibleInstanceParameters(Document doc, Category category, ForgeTypeId parameterType, bool onlyShared = false, bool notEnumerated = false, bool includeSharedParametersSearch = false)
        {
            var result = new Dictionary<string, ParameterInfo>();

            // A null or empty element list skips the scan, but the shared-parameter search below
            // still runs.
            var foundElements = doc.GetElementsOfCategory(category);
            if (foundElements != null && foundElements.Count > 0)
            {
                // Keys of elements already scanned. An element whose key repeats is not read
                // again.
                var parametersSets = new HashSet<string>();
                foreach (var elem in foundElements)
                {
                    if (elem != null)
                    {
                        try
                        {
                            // The parts are joined as text with an underscore between them. For
                            // example, ids 1200, 5 and 7 with 40 parameters give "1200_5_7_40". An
                            // element whose key was already seen is skipped before its parameters
                            // are read.
                            string keyStr = elem.Id.IntOrLong().ToString() + "_" + elem.AssemblyInstanceId.IntOrLong() + "_" + elem.GetGroupID().IntOrLong();
                            // The parameter count is appended in its own try, so if reading it
                            // fails, the shorter key built from the three ids is still used.
                            try
                            {
                                keyStr = keyStr + "_" + elem.ParametersSet().Size;
                            }
                            catch
                            {
                            }
                            // A key already seen skips the whole element, including its
                            // parameters.
                            if (parametersSets.Contains(keyStr))
                            {
                                continue;
                            }
                            parametersSets.Add(keyStr);
                            
                        }
                        catch
                        {
                        }
                        // If building the key threw, the element is still scanned, because the
                        // outer catch falls through to here.
                        foreach (Parameter param in elem.ParametersSet())
                        {
                            try
                            {
                                // Revit numbers built-in parameters with negative ids, so
                                // notEnumerated leaves only project and shared parameters.
                                if (notEnumerated && param.Id.IntOrLong() < 0) continue;
                                // The data type must equal parameterType exactly. For example, a
                                // number parameter is not listed when text is requested.
                                if (!result.ContainsKey(param.Definition.Name) 
                                    && param.Definition.GetDataType() == parameterType
                                    && !param.IsReadOnly
                                    )
                                {
                                    if (param.Definition is InternalDefinition)
                                    {
                                        if (((InternalDefinition)param.Definition).Visible)
                                        {
                                            // With onlyShared false, any visible match is added.
                                            // With it true, param.IsShared must also hold.
                                            if (!onlyShared)
                                                result.Add(param.Definition.Name, new ParameterInfo(param,
                                                    true));
                                            else if(param.IsShared)
                                                result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                        }

                                    }
                                    else if (param.Definition is ExternalDefinition)
                                    {
                                        if (((ExternalDefinition)param.Definition).Visible)
                                        {
                                            if (!onlyShared)
                                                result.Add(param.Definition.Name, new ParameterInfo(param,
                                                    true));
                                            else if (param.IsShared)
                                                result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                        }

                                    }
                                    else
                                    {
                                        if (!onlyShared)
                                            result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                        else if (param.IsShared)
                                            result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                    }
                                }
                            }
                            catch (Exception exception)
                            {
                            }
                        }
                    }
                }
            }
            // Shared parameters found this way are added only under names not already taken, so
            // element-based entries keep priority.
            if (includeSharedParametersSearch)
            {
                try
                {
                    // Looks up by the category's id, so a null category throws here and the catch
                    // leaves the result as it was.
                    var sharedForSearch = ParameterInfo.GetSharedParametersAsParameterInfo(doc,
                        category.Id.IntOrLong(), parameterType, true);
                    if (sharedForSearch != null)
                    {
                        foreach (var p in sharedForSearch)
                        {
                            if (p != null && !result.ContainsKey(p.Name))
                            {
                                result.Add(p.Name, p);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // Keys are definition names, matching what the picker methods return.
            return result;
        }
        /// <summary>
        /// Multi-category collector with no data-type filter. It keeps writable, visible
        /// parameters, optionally only shared ones, and optionally without negative-id parameters.
        /// </summary>
        public static Dictionary<string, ParameterInfo> GetAllVisibleInstanceParameters(Document doc,
            List<Category> categorys, bool onlyShared = false, bool notEnumerated = false)
        {
            var result = new Dictionary<string, ParameterInfo>();
            var fullListElements = new List<Element>();
            // Elements of all categories are concatenated first. An element returned for two
            // categories is scanned twice, but the name check keeps the result free of duplicates.
            foreach (var category in categorys)
            {
                fullListElements.AddRange(doc.GetElementsOfCategory(category));
            }
            foreach (var elem in fullListElements)
            {
                if (elem != null)
                {
                    foreach (Parameter param in elem.ParametersSet())
                    {
                        try
                        {
                            // Negative ids are skipped before any other test when notEnumerated is
                            // set.
                            if (notEnumerated && param.Id.IntOrLong() < 0) continue;
                            // As in the other collectors, a read-only first occurrence does not
                            // stop a later writable one of the same name from being added.
                            if (!result.ContainsKey(param.Definition.Name) && !param.IsReadOnly)
                            {
                                if (param.Definition is InternalDefinition)
                                {
                                    if (((InternalDefinition)param.Definition).Visible)
                                    {
                                        if (!onlyShared)
                                            result.Add(param.Definition.Name, new ParameterInfo(param,
                                                true));
                                        else if (param.IsShared)
                                            result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                    }

                                }
                                else if (param.Definition is ExternalDefinition)
                                {
                                    if (((ExternalDefinition)param.Definition).Visible)
                                    {
                                        if (!onlyShared)
                                            result.Add(param.Definition.Name, new ParameterInfo(param,
                                                true));
                                        else if (param.IsShared)
                                            result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                    }

                                }
                                else
                                {
                                    if (!onlyShared)
                                        result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                    else if (param.IsShared)
                                        result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                }
                            }
                        }
                        catch (Exception exception)
                        {

                        }
                    }
                }

            }
            // The first accepted occurrence per name across all categories is the one returned.
            return result;
        }

        /// <summary>
        /// Returns the Parameter objects themselves, as name and object pairs, for value
        /// calculation. Read-only parameters are not excluded here. Integer and Double storage are
        /// treated as interchangeable, and type parameters can be added from each element's type.
        /// </summary>
        public static List<KeyValuePair<string, object>> GetAllVisibleInstanceParametersCalculateValue(Document doc, Category category, StorageType storageType, bool includeSearchForTypeParameters = false)
        {
            var result = new Dictionary<string, object>();
            var fullListElements = doc.GetElementsOfCategory(category);

            foreach (var elem in fullListElements)
            {
                if (elem != null)
                {
                    foreach (Parameter param in elem.ParametersSet())
                    {
                        try
                        {
                            // First parameter per name wins, counting both instance and type
                            // parameters.
                            if (!result.ContainsKey(param.Definition.Name))
                            {
                                // With Integer requested, both Integer and Double parameters
                                // match; with Double, the same two. With String requested, only
                                // String parameters match.
                                if (param.StorageType == storageType || 
                                    (storageType == StorageType.Integer && param.StorageType == StorageType.Double) ||
                                    (storageType == StorageType.Double && param.StorageType == StorageType.Integer))
                                {
                                    if (param.Definition is InternalDefinition)
                                    {
                                        if (((InternalDefinition)param.Definition).Visible)
                                        {
                                            result.Add(param.Definition.Name, param);
                                        }

                                    }
                                    else if (param.Definition is ExternalDefinition)
                                    {
                                        if (((ExternalDefinition)param.Definition).Visible)
                                        {
                                            result.Add(param.Definition.Name, param);
                                        }
                                    }
                                    else
                                    {
                                        result.Add(param.Definition.Name, param);
                                    }
                                }
                            }
                        }
                        catch (Exception exception)
                        {

                        }
                    }

                    // Type parameters are read right after each element's own parameters. A type
                    // parameter of the first element can therefore take a name before a same-named
                    // instance parameter of a later element is seen.
                    if (includeSearchForTypeParameters)
                    {
                        try
                        {
                            // An element without a type element returns null here and contributes
                            // only its instance parameters.
                            var elemType = elem.GetObjectTypeAsElement();
                            // A type with an empty parameter set is skipped without iterating.
                            if (elemType != null && elemType.ParametersSet().Size > 0)
                            {
                                foreach (Parameter param in elemType.ParametersSet())
                                {
                                    try
                                    {
                                        if (!result.ContainsKey(param.Definition.Name))
                                        {
                                            if (param.StorageType == storageType ||
                                                (storageType == StorageType.Integer && param.StorageType == StorageType.Double) ||
                                                (storageType == StorageType.Double && param.StorageType == StorageType.Integer))
                                            {
                                                if (param.Definition is InternalDefinition)
                                                {
                                                    if (((InternalDefinition)param.Definition).Visible)
                                                    {
                                                        result.Add(param.Definition.Name, param);
                                                    }

                                                }
                                                else if (param.Definition is ExternalDefinition)
                                                {
                                                    if (((ExternalDefinition)param.Definition).Visible)
                                                    {
                                                        result.Add(param.Definition.Name, param);
                                                    }
                                                }
                                                else
                                                {
                                                    result.Add(param.Definition.Name, param);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception exception)
                                    {

                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // Converts the dictionary to pairs; no sorting is done here.
            return result.ToList();
        }
        /// <summary>
        /// Collects the category's elements and passes them to the list overload.
        /// </summary>
        public static Dictionary<string, ParameterInfo> GetAllVisibleParametersInfoForCalculateValue(Document doc, Category category, StorageType storageType, bool includeSearchForTypeParameters = false)
        {
            return GetAllVisibleParametersInfoForCalculateValue(doc.GetElementsOfCategory(category), storageType, includeSearchForTypeParameters);
        }
        /// <summary>
        /// ParameterInfo variant of the value-calculation collector with the same storage matching.
        /// Instance parameters are built with true as the second argument and type parameters with
        /// false, so both kinds can share one result.
        /// </summary>
        public static Dictionary<string, ParameterInfo> GetAllVisibleParametersInfoForCalculateValue(List<Element> elementsOfInterest, StorageType storageType, bool includeSearchForTypeParameters)
        {
            var result = new Dictionary<string, ParameterInfo>();
            // A null or empty element list returns an empty dictionary.
            if (!elementsOfInterest.IsNullOrEmptyIList())
            {
                foreach (var elem in elementsOfInterest)
                {
                    if (elem != null)
                    {
                        foreach (Parameter param in elem.ParametersSet())
                        {
                            try
                            {
                                // Instance parameters whose data type is empty are skipped; the
                                // type-parameter loop below has no such check.
                                if (param.Definition.GetDataType().Empty()) continue;
                                if (!result.ContainsKey(param.Definition.Name))
                                {
                                    // Integer and Double storage are treated as interchangeable,
                                    // as in GetAllVisibleInstanceParametersCalculateValue.
                                    if (param.StorageType == storageType ||
                                        (storageType == StorageType.Integer && param.StorageType == StorageType.Double) ||
                                        (storageType == StorageType.Double && param.StorageType == StorageType.Integer))
                                    {
                                        if (param.Definition is InternalDefinition)
                                        {
                                            if (((InternalDefinition)param.Definition).Visible)
                                            {
                                                // Added with true, marking this entry as coming from
                                                // the instance.
                                                result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                            }

                                        }
                                        else if (param.Definition is ExternalDefinition)
                                        {
                                            if (((ExternalDefinition)param.Definition).Visible)
                                            {
                                                result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                            }
                                        }
                                        else
                                        {
                                            result.Add(param.Definition.Name, new ParameterInfo(param, true));
                                        }
                                    }
                                }
                            }
                            catch (Exception exception)
                            {

                            }
                        }

                        // Type parameters are read per element, right after its instance
                        // parameters.
                        if (includeSearchForTypeParameters)
                        {
                            try
                            {
                                var elemType = elem.GetObjectTypeAsElement();
                                if (elemType != null && elemType.ParametersSet().Size > 0)
                                {
                                    foreach (Parameter param in elemType.ParametersSet())
                                    {
                                        try
                                        {
                                            if (!result.ContainsKey(param.Definition.Name))
                                            {
                                                if (param.StorageType == storageType ||
                                                    (storageType == StorageType.Integer && param.StorageType == StorageType.Double) ||
                                                    (storageType == StorageType.Double && param.StorageType == StorageType.Integer))
                                                {
                                                    if (param.Definition is InternalDefinition)
                                                    {
                                                        if (((InternalDefinition)param.Definition).Visible)
                                                        {
                                                            // Added with false, marking this entry as coming
                                                            // from the element's type.
                                                            result.Add(param.Definition.Name,
                                                                new ParameterInfo(param, false));
                                                        }

                                                    }
                                                    else if (param.Definition is ExternalDefinition)
                                                    {
                                                        if (((ExternalDefinition)param.Definition).Visible)
                                                        {
                                                            result.Add(param.Definition.Name,
                                                                new ParameterInfo(param, false));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        result.Add(param.Definition.Name,
                                                            new ParameterInfo(param, false));
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception exception)
                                        {

                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }

            }
            // Keyed by definition name, first occurrence wins.
            return result;
        }

        /// <summary>
        /// Builds a two-column table, holding the localized label and the group id, with one row
        /// per group in the order given.
        /// </summary>
        public static DataTable GetParameterGroupNames(List<ForgeTypeId> parameterGroups)
        {
            var result = new DataTable();
            result.Columns.Add("groupName", typeof(string));
            result.Columns.Add("group", typeof(ForgeTypeId));
            foreach (var parameterGroup in parameterGroups)
            {
                // Values are in column order: the label first, then the ForgeTypeId.
                result.Rows.Add(LabelUtils.GetLabelForGroup(parameterGroup), parameterGroup);
            }
            return result;
        }

        /// <summary>
        /// The three groups offered when creating a shared parameter, in the order the dialog lists
        /// them.
        /// </summary>
        public static List<ForgeTypeId> GetArchitecturalParametersGroup()
        {
            return new List<ForgeTypeId>()
            {
                GroupTypeId.IdentityData, GroupTypeId.Data, GroupTypeId.General,
            };
        }

        /// <summary>
        /// Returns the visible parameters of the given element whose group equals parameterGroup.
        /// Definition kinds other than internal and external are not included, and no name
        /// deduplication is done. A failure on one parameter skips only that parameter.
        /// </summary>
        public static List<ParameterInfo> GetAllTypeParameters(Document doc, Element element, ForgeTypeId parameterGroup)
        {
            var result = new List<ParameterInfo>();
            try
            {
                foreach (Parameter param in element.ParametersSet())
                {
                    try
                    {
                        // Null parameters and definitions are filtered before the group
                        // comparison.
                        if (param != null && param.Definition != null && param.Definition.GetParameterGroupForgeId() == parameterGroup)
                        {
                            if (param.Definition is InternalDefinition)
                            {
                                if (((InternalDefinition)param.Definition).Visible)
                                {
                                    result.Add(new ParameterInfo(param, true));
                                }

                            }
                            else if (param.Definition is ExternalDefinition)
                            {
                                if (((ExternalDefinition)param.Definition).Visible)
                                {
                                    result.Add(new ParameterInfo(param, true));
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {

                    }
                }
            }
            catch
            {

            }
            // An exception from iterating the set returns whatever was collected before it.
            return result;
        }

        /// <summary>
        /// Sort-mark picker built on a WinForms table. It returns the chosen parameter name, or ""
        /// on cancel. Through byConfigParam it reports whether the "by configuration" row was
        /// picked, and through internalName it reports the built-in enum name or the display name.
        /// </summary>
        public static string GetParameterForSortMark(Document doc, Category category, bool fromConfigExist, ForgeTypeId parameterType, ref bool byConfigParam, ref string internalName, string sharedParameterGroup = "SortMark", string formCaption = null, int formWidth = 0, int formHeight = 0, string msg = "")
        {
            // Reset first, so a cancelled dialog or a create-shared choice reports false.
            byConfigParam = false;
            // As in GetTextParameter, the group passed in is replaced by GetComponentName().
            sharedParameterGroup = GetComponentName();
            var allParameters = GetAllVisibleInstanceParameters(doc, category, parameterType);

            // The table starts with the create-shared row, followed by the parameters sorted by
            // name.
            var preapredParameters = PrepareDataTableForSortMark(allParameters);
            // The configuration row is inserted at index 0, which pushes the create-shared row to
            // second place.
            if (fromConfigExist)
            {
                var fromConfigRow = preapredParameters.NewRow();
                fromConfigRow["Parameter Name"] = Localization.GetString("globalCaptionParameterByConfiguration");
                fromConfigRow["ByConfiguration"] = true;
                preapredParameters.Rows.InsertAt(fromConfigRow, 0);
            }

            var caption = Localization.GetString("SelectParameterForm");
            var columnHeader = Localization.GetString("globalCaptionParameter");
            // The table's default view feeds the grid. The first column header is the localized
            // name followed by the text spec label in brackets.
            var dataGridForm = new FormShowData(preapredParameters.DefaultView,
                caption,
                DataGridViewSelectionMode.FullRowSelect,
                new bool[] { true, false, false},
                new[] { 300 }, new[] { Localization.GetString("globalCaptionParameterName") + " [" + LabelUtils.GetLabelForSpec(SpecTypeId.String.Text) + "] ", columnHeader }, 0)
            {
                // MultiSelect is off, so at most one row is selected when the dialog returns.
                dataGrid = { MultiSelect = false }
            };
            // Double-clicking a row closes the form with OK, just as confirming does.
            dataGridForm.ShowDataCellDoubleClick += FormShowData_CellDoubleClick;
            // A message hides the selection explanation; without one, the message label itself is
            // hidden.
            if (!string.IsNullOrWhiteSpace(msg))
            {
                dataGridForm._msg.Text = msg;
                dataGridForm.ShowSelectionExplanation = false;
            }
            else
            {
                dataGridForm._msg.Visible = false;
            }
            if (!string.IsNullOrEmpty(formCaption))
            {
                dataGridForm.Text = formCaption;
            }
            if (formWidth > 0)
            {
                dataGridForm.Width = formWidth;
            }
            if (formHeight > 0)
            {
                dataGridForm.Height = formHeight;
            }
            // using disposes the form once the dialog is done, whichever branch returns.
            using (dataGridForm)
            if (dataGridForm.ShowDialog() == DialogResult.OK)
            {
                // With single selection, this loop handles at most one row and returns from inside
                // it.
                foreach (DataGridViewRow row in dataGridForm.dataGrid.SelectedRows)
                {
                    try
                    {
                        // "Parameter Name" must match the column name set in
                        // PrepareDataTableForSortMark.
                        var selectedParameter = row.Cells["Parameter Name"].Value.ToString();
                        // Ordinary rows leave ByConfiguration unset, so the cell holds DBNull,
                        // whose text is "", and byConfigParam stays false. Only the configuration
                        // row holds true.
                        if (row.Cells["ByConfiguration"].Value != null && !string.IsNullOrWhiteSpace(row.Cells["ByConfiguration"].Value.ToString()))
                        {
                            byConfigParam = Convert.ToBoolean(row.Cells["ByConfiguration"].Value);
                        }
                        // The create row is recognised by its localized caption. On this path
                        // internalName keeps the caller's value.
                        if (selectedParameter == Localization.GetString("globalCaptionCreateNewSharedParameterItem"))
                        {
                            return CreateSharedParameterUi(doc, category, parameterType, sharedParameterGroup);
                        }
                        
                        // Names not found in allParameters fall back to the name itself. For the
                        // configuration row, internalName therefore becomes its localized caption.
                        internalName = allParameters.ContainsKey(selectedParameter) 
                            && allParameters[selectedParameter].BuiltinParam != BuiltInParameter.INVALID 
                            ? allParameters[selectedParameter].BuiltinParam.ToString() : selectedParameter;
                        // Returns the display name, not the internal name.
                        return selectedParameter;
                    }
                    catch
                    {

                    }
                }

            }
            else
            {
                // Any result other than OK, such as closing the window, returns "".
                return "";
            }
            // Reached when no row was selected or reading the selected row threw.
            return "";
        }

        //Метод подготовки данных для меток
        public static DataTable PrepareDataTableForSortMark(Dictionary<string, ParameterInfo> allParameters, bool addCreateShared = true)
        {
            // Three columns: the display name, NewParameterName and ByConfiguration.
            // GetParameterForSortMark reads the first and third by these exact names.
            var paramTable = new DataTable();
            paramTable.Columns.Add("Parameter Name", typeof(string));
            paramTable.Columns.Add("NewParameterName", typeof(string));
            paramTable.Columns.Add("ByConfiguration", typeof(bool));

            // Sorting by key happens before the rows are added, so the table lists parameters
            // alphabetically below the special rows.
            allParameters = allParameters?.OrderBy(x => x.Key).ToDictionary(x => x.Key, y => y.Value);
            foreach (var param in allParameters)
            {
                // Only the first column is filled, with ParameterInfo.Name. The other two stay
                // DBNull, which the sort-mark picker treats as a plain parameter row.
                paramTable.Rows.Add(param.Value.Name);
            }
            if (addCreateShared)
            {
                var createSharedParameterRow = paramTable.NewRow();
                createSharedParameterRow["Parameter Name"] = Localization.GetString("globalCaptionCreateNewSharedParameterItem");
                // Inserted at index 0 so it sits above every parameter row. The sort-mark picker
                // matches it by this same localized text.
                paramTable.Rows.InsertAt(createSharedParameterRow, 0);
            }
            // Callers can still insert further rows at the top, as the configuration row is.
            return paramTable;
        }
    }
}
