/*
 * Keeps the bid data grid's state: the chosen categories, the model elements read from them, the
 * parameters found on those elements, and DT, the table with one row per element.
 * ExtractDataFromModel collects the elements and calls BuildTable, which reads the parameters and
 * replaces DT with a new table. The Refill methods then rewrite existing rows in place from the
 * live elements. Each row keeps its ElementInfoCS in the hidden element column, which is how
 * Refill and CheckTableForRemovedItems find the element again. Until BuildTable has set DT, those
 * calls find no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions.BIDGUI.BidDataTableBuilder;

namespace MilaTix.Revit.Extentions.BIDGUI
{
    /// <summary>
    /// The bid data control's data: the categories chosen, their elements, their parameters and the table (DT) of one
    /// row per element: its grouping columns, one column per parameter (the value as shown), its Id and, hidden, the
    /// element (ZALTEZAElementHid) and the parameters it has (ParameterInfoList).
    /// </summary>
    public class BidDataHolder
    {
        /// <summary>
        /// This object column holds the row's ElementInfoCS. It is hidden by default, as is
        /// ParameterInfoListColumn, which holds the list of parameters FillRow found.
        /// </summary>
        public const string ElementColumn = "ZALTEZAElementHid";
        public const string ParameterInfoListColumn = "ParameterInfoList";
        /// <summary>
        /// Typed long and filled from ElementInfoCS.Id, the same id ConvertElementsToElementInfo
        /// matches on.
        /// </summary>
        public const string IdColumn = "Id";

        public DocumentContainer DocumentHolder { get; set; }
        public List<Category> Categories { get; set; } = new List<Category>();
        /// <summary>
        /// Rebuilt on every access from Categories, so it never goes stale, but each call allocates
        /// a new list.
        /// </summary>
        public List<long> CategoriesId => Categories.Select(c => c.Id.Value).ToList();
        /// <summary>The categories the category choice offers (all model categories when empty).</summary>
        public List<long> PredefinedCategories { get; set; } = new List<long>();
        public bool CategoryMultiSelect { get; set; } = true;

        public List<ElementInfoCS> AllElements { get; set; } = new List<ElementInfoCS>();
        /// <summary>
        /// Projects AllElements on every access, so each use is a new list and changes to it don't
        /// reach AllElements.
        /// </summary>
        public List<Element> AllElementsAsElements => AllElements.Select(e => e.Element).ToList();
        /// <summary>When set, the next grid fill shows only these elements.</summary>
        public List<ElementInfoCS> SelectedElements { get; set; } = new List<ElementInfoCS>();

        /// <summary>
        /// Keyed by parameter name, so one name stands for one ParameterInfo whichever element it
        /// was read from.
        /// </summary>
        public Dictionary<string, ParameterInfo> AllParameters { get; set; } = new Dictionary<string, ParameterInfo>();
        public Dictionary<string, ParameterInfo> CommonParameters { get; set; } = new Dictionary<string, ParameterInfo>();
        public List<ParameterInfo> SelectedParameters { get; set; } = new List<ParameterInfo>();
        public List<ParameterInfo> BidDataPredefinedParameters { get; set; }
        public bool AddBidGoupingParameters { get; set; } = true;

        public List<string> HiddenColumns { get; set; } = new List<string> { ElementColumn, ParameterInfoListColumn };
        public List<string> AdditionalVisibleColumns { get; set; } = new List<string>();
        /// <summary>The grouping and parameters a control starts with when nothing is saved for its categories.</summary>
        public List<string> FormDefaultGrouping { get; set; }
        public List<string> FormDefaultParameters { get; set; }

        public SchedulableFieldColorController ScheduleColorController { get; set; }
        /// <summary>Decides which of the elements whose rows are deleted are deleted from the model.</summary>
        public Func<ElementSet, ElementSet> FilterElementsForDelete { get; set; }

        /// <summary>
        /// BuildTable replaces this with a new table instead of clearing it, so a grid bound to the
        /// old table must be rebound.
        /// </summary>
        public DataTable DT { get; set; }

        public BidDataHolder()
        {
        }

        /// <summary>
        /// A null category list becomes empty, so CategoriesAreSet returns false instead of
        /// throwing.
        /// </summary>
        public BidDataHolder(DocumentContainer documentHolder, List<Category> categories)
        {
            DocumentHolder = documentHolder;
            Categories = categories ?? new List<Category>();
        }

        /// <summary>
        /// The parameterless constructor leaves DocumentHolder unset, so it must be assigned before
        /// ExtractElemenentByCategories runs.
        /// </summary>
        private Document Document => DocumentHolder.CurrentProjectDocument;

        public bool CategoriesAreSet() => Categories != null && Categories.Count > 0;

        /// <summary>The model elements (not types) of the categories, read-only when they can't be changed.</summary>
        public List<ElementInfoCS> ExtractElemenentByCategories(List<Category> categories)
        {
            // Categories are compared by their long id values, so Category objects from different
            // lookups still match.
            var ids = new HashSet<long>(categories.Select(c => c.Id.Value));
            // Only instances are collected. An element is wrapped as read-only when it is pinned
            // or belongs to a group.
            return new FilteredElementCollector(Document).WhereElementIsNotElementType()
                .Where(e => e.Category != null && ids.Contains(e.Category.Id.Value))
                .Select(e => new ElementInfoCS(e, e.Pinned || e.GroupId != ElementId.InvalidElementId)).ToList();
        }

        /// <summary>Reads the categories' elements and builds the table.</summary>
        public ElementsExtractResult ExtractDataFromModel(bool addUserGroups)
        {
            // This replaces AllElements but leaves SelectedElements as it was.
            AllElements = ExtractElemenentByCategories(Categories);
            // readParameters is true here, so AllParameters and CommonParameters are re-read from
            // the new elements.
            BuildTable(addUserGroups, true);
            return new ElementsExtractResult(DT, AllElements);
        }

        /// <summary>
        /// These assign new collections instead of clearing them, so lists handed out earlier keep
        /// their contents.
        /// </summary>
        public void ClearOutCategoriesAndElementCollections()
        {
            Categories = new List<Category>();
            AllElements = new List<ElementInfoCS>();
            SelectedElements = new List<ElementInfoCS>();
        }

        public void ClearOutParametersCollections()
        {
            AllParameters = new Dictionary<string, ParameterInfo>();
            CommonParameters = new Dictionary<string, ParameterInfo>();
            SelectedParameters = new List<ParameterInfo>();
        }

        public List<ElementInfoCS> ConvertElementsToElementInfo(List<Element> elements)
        {
            // Only elements already in AllElements are returned, in AllElements' order. Ids that
            // are not there are dropped silently.
            var ids = new HashSet<long>(elements.Select(e => e.Id.Value));
            return AllElements.Where(e => ids.Contains(e.Id)).ToList();
        }

        public List<Element> GetAllElementsAsElementsForCategory(long categoryId)
        {
            return AllElements.Where(e => e.Element.Category != null && e.Element.Category.Id.Value == categoryId).Select(e => e.Element).ToList();
        }

        public List<Element> GetAllCurtainWallsElements()
        {
            // Keeps walls whose type is a curtain wall; basic and stacked walls and any other
            // elements are dropped.
            return AllElements.Select(e => e.Element).OfType<Wall>().Where(w => w.WallType != null && w.WallType.Kind == WallKind.Curtain).Cast<Element>().ToList();
        }

        /// <summary>
        /// Reads every element's parameters (and its type's) into AllParameters and CommonParameters and builds DT:
        /// the grouping columns, a column per parameter and a row per element.
        /// </summary>
        public void BuildTable(bool addUserGroups, bool readParameters)
        {
            // With readParameters false the existing dictionaries are reused, for example after
            // AddToAllParametersIfNeeded added a parameter.
            if (readParameters)
            {
                var all = ParameterInfo.ExtractParametersFromElements(AllElementsAsElements, true);
                var common = ParameterInfo.ExtractCommonParametersFromElements(AllElementsAsElements, true);
                AllParameters = all.ToDictionary(p => p.Name);
                CommonParameters = common.ToDictionary(p => p.Name);
                // A grouping entry is added only when no element parameter already has its name; a
                // real parameter named "Type" keeps its own info.
                foreach (var p in BidDataBidGroupingConstants.GetBidGroupingParameterInfos(AddBidGoupingParameters))
                    if (!AllParameters.ContainsKey(p.Name)) { AllParameters[p.Name] = p; CommonParameters[p.Name] = p; }
            }

            var table = new DataTable("BidData");
            // Column order: Id, the grouping columns, one string column per parameter, then the
            // two hidden object columns.
            table.Columns.Add(IdColumn, typeof(long));
            foreach (var p in BidDataBidGroupingConstants.GetBidGroupingParameterInfos(AddBidGoupingParameters))
                table.Columns.Add(p.Name, typeof(string));
            // The Contains check skips parameters named like a grouping column (for example
            // "Family"), which would otherwise make Columns.Add throw a duplicate-name error.
            foreach (var p in AllParameters.Values)
                if (!table.Columns.Contains(p.Name))
                    table.Columns.Add(p.Name, typeof(string));
            // These two columns are object-typed, so FillRow's loop, which handles only string
            // columns, never overwrites them.
            table.Columns.Add(ElementColumn, typeof(object));
            table.Columns.Add(ParameterInfoListColumn, typeof(object));

            foreach (var info in AllElements)
            {
                var row = table.NewRow();
                FillRow(row, info, null);
                table.Rows.Add(row);
            }
            // Marks every row Unchanged, so later edits show as Modified or Deleted against the
            // extracted state.
            table.AcceptChanges();
            DT = table;
        }

        /// <summary>Writes an element's values into its row: all columns, or only the named ones.</summary>
        private void FillRow(DataRow row, ElementInfoCS info, List<string> onlyNames)
        {
            var element = info.Element;
            // The cast gives null when the element has no type element, and the family and type
            // cells then become empty strings.
            var type = element.Document?.GetElement(element.GetTypeId()) as ElementType;
            var parameterInfos = new List<ParameterInfo>();
            // Id, category, family, type and element are written even when onlyNames limits the
            // parameter columns. Level is written only when its column exists, which is when
            // AddBidGoupingParameters was true at build time.
            row[IdColumn] = info.Id;
            row[BidDataBidGroupingConstants.Category] = element.Category?.Name ?? "";
            row[BidDataBidGroupingConstants.Family] = type?.FamilyName ?? "";
            row[BidDataBidGroupingConstants.Type] = type?.Name ?? "";
            if (row.Table.Columns.Contains(BidDataBidGroupingConstants.Level))
                row[BidDataBidGroupingConstants.Level] = (element.Document?.GetElement(element.LevelId) as Level)?.Name ?? "";
            row[ElementColumn] = info;

            // Grouping and object columns are skipped. An instance parameter shadows a type
            // parameter of the same name.
            foreach (DataColumn column in row.Table.Columns)
            {
                if (column.DataType != typeof(string) || GlobalConstantsBid.BidGroupingParameters.Contains(column.ColumnName)) continue;
                var p = element.LookupParameter(column.ColumnName) ?? type?.LookupParameter(column.ColumnName);
                if (p != null)
                {
                    // Instance is true only when the parameter was found on the element itself
                    // rather than on its type.
                    var pi = new ParameterInfo(p) { Instance = p.Element == element };
                    pi.Value = ParameterUtilsAc.GetParameterValueString(p);
                    parameterInfos.Add(pi);
                    // parameterInfos gathers every parameter found even when onlyNames filters.
                    // For example, with onlyNames ["Mark"] only the Mark cell is rewritten, but
                    // the stored list still holds all parameters. A missing parameter is written
                    // as DBNull, while a null value found on a parameter becomes "".
                    if (onlyNames == null || onlyNames.Contains(column.ColumnName))
                        row[column] = pi.Value ?? "";
                }
                else if (onlyNames == null || onlyNames.Contains(column.ColumnName))
                    row[column] = DBNull.Value;
            }
            // The list is replaced on every fill, so it matches the columns the table had at that
            // moment.
            row[ParameterInfoListColumn] = parameterInfos;
        }

        /// <summary>
        /// Rows in the Deleted or Detached state are skipped, because reading a deleted row's
        /// values throws.
        /// </summary>
        private IEnumerable<DataRow> Rows(DataTable table) =>
            table == null ? Enumerable.Empty<DataRow>() : table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached);

        private void Refill(DataTable table, List<Element> elements, List<string> names)
        {
            // A null element list means every row. Otherwise rows are matched by element id.
            var ids = elements == null ? null : new HashSet<long>(elements.Select(e => e.Id.Value));
            // The rows are copied to a list before the loop, since columns may be added while it
            // runs.
            foreach (var row in Rows(table).ToList())
            {
                if (!(row[ElementColumn] is ElementInfoCS info)) continue;
                if (ids != null && !ids.Contains(info.Id)) continue;
                // Rows of elements deleted from the model are left as they are;
                // CheckTableForRemovedItems is what removes them.
                if (!info.Element.IsValidObject) continue;
                // Missing named columns are created on the first matching row. Rows outside an
                // element filter keep DBNull in those columns until they are refilled.
                if (names != null)
                    foreach (var n in names)
                        if (!table.Columns.Contains(n)) table.Columns.Add(n, typeof(string));
                FillRow(row, info, names);
            }
        }

        public void RefillValues(List<Element> elements, List<string> parameterNames) => Refill(DT, elements, parameterNames);
        public void RefillAllElementsValues(List<string> parameterNames) => Refill(DT, null, parameterNames);
        /// <summary>
        /// The grouping names are skipped by FillRow's parameter loop, so this call rewrites only
        /// the id, grouping, element and parameter-list cells.
        /// </summary>
        public void RefillElementInfosValues(List<Element> elements) => Refill(DT, elements, GlobalConstantsBid.BidGroupingParameters);
        /// <summary>
        /// Passing null for the names rewrites every string column of the matched rows.
        /// </summary>
        public void RefillElementInfosAndSelectedParametersValues(List<Element> elements) => Refill(DT, elements, null);
        public void RefillElementInfosAndSelectedParametersValues(List<Element> elements, DataTable table) => Refill(table, elements, null);
        /// <summary>
        /// Rewrites every column of every live row. The next method does the same.
        /// </summary>
        public void RefillAllElementInfosAndSelectedParametersValues() => Refill(DT, null, null);
        public void RefillAllElementInfosAndSelectedParametersValuesWithAdditionalData() => Refill(DT, null, null);

        /// <summary>Drops the rows (and elements) of elements no longer in the model.</summary>
        public void CheckTableForRemovedItems() => CheckTableForRemovedItems(DT);

        /// <summary>
        /// Delete only marks the rows as Deleted, since the table's changes were accepted. Rows
        /// hides them from later refills.
        /// </summary>
        public void CheckTableForRemovedItems(DataTable table)
        {
            foreach (var row in Rows(table).ToList())
                if (row[ElementColumn] is ElementInfoCS info && !info.Element.IsValidObject)
                    row.Delete();
            // AllElements is trimmed as well, so a later BuildTable won't try to read deleted
            // elements.
            AllElements.RemoveAll(e => !e.Element.IsValidObject);
        }

        /// <summary>Adds the columns of chosen parameters the table doesn't have yet, with their values.</summary>
        public void AddMissingValues()
        {
            // With no DT the list is empty and nothing happens. Otherwise Refill adds each missing
            // column and fills it for all rows.
            var missing = SelectedParameters.Where(p => DT != null && !DT.Columns.Contains(p.Name)).Select(p => p.Name).ToList();
            if (missing.Count > 0) Refill(DT, null, missing);
        }

        /// <summary>The named parameter's info, added to AllParameters (and a table column) when new; null when no element has it.</summary>
        public ParameterInfo AddToAllParametersIfNeeded(string parameterName, List<Element> elements)
        {
            // A known name is returned at once without looking at the elements.
            if (AllParameters.TryGetValue(parameterName, out var known)) return known;
            foreach (var e in elements ?? new List<Element>())
            {
                // The instance is searched first, then its type. The first element that has the
                // parameter supplies its info, and that info carries no Value.
                var p = e.LookupParameter(parameterName) ?? (e.Document?.GetElement(e.GetTypeId()))?.LookupParameter(parameterName);
                if (p != null)
                {
                    var pi = new ParameterInfo(p);
                    // Registered through the overload, which also adds the table column.
                    AddToAllParametersIfNeeded(pi);
                    return pi;
                }
            }
            return null;
        }

        public void AddToAllParametersIfNeeded(ParameterInfo parameterInfo)
        {
            // Null or already-known parameters are ignored. A new column starts as DBNull in every
            // row until a refill names it.
            if (parameterInfo == null || AllParameters.ContainsKey(parameterInfo.Name)) return;
            AllParameters[parameterInfo.Name] = parameterInfo;
            if (DT != null && !DT.Columns.Contains(parameterInfo.Name))
                DT.Columns.Add(parameterInfo.Name, typeof(string));
        }

        /// <summary>True when the parameter was added to the chosen ones (false when it was there or is null).</summary>
        public bool AddToSelectedParameters(ParameterInfo parameterInfo)
        {
            // Duplicates are judged by name, not by reference.
            if (parameterInfo == null || SelectedParameters.Any(p => p.Name == parameterInfo.Name)) return false;
            SelectedParameters.Add(parameterInfo);
            return true;
        }
    }
}
