/*
 * Holds the sheet layout settings as an XML-serializable object, with methods that fill in
 * defaults and the option lists a form binds to. InitNewDefaultValues proposes an unused sheet
 * number through FindNewNonExistingSheetNumber. InitTitleblockValues, InitViewportTypeValues and
 * InitLayoutDirectionValues each rebuild a selector's list of options from the document or an
 * enum, and pick the first option when no usable selection is stored. The Init methods take the
 * document as a parameter rather than reading CurrentProjectDocument.
 */
namespace MilaTix.Revit.SmartViews.SheetConfiguration.DataModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using MilaTix.CollectionExtensions;
    using MilaTix.ElementUtils;
    using MilaTix.Revit.FramingExtensions4D;
    using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.VM;
    using MilaTix.Revit.FramingExtensions4D.Forms.SmartViews.SheetConfig;
    using Autodesk.Revit.DB;
    using Ac.Mui;

    /// <summary>
    ///     Current Sheet Configuration
    /// </summary>
    public class LayoutRules
    {
        #region Public Properties

        /// <summary>
        ///     First Sheet Number Prefix
        /// </summary>
        public string FirstSheetNumber { get; set; }

        /// <summary>
        ///     First Sheet Name Prefix
        /// </summary>
        public string SheetName { get; set; }

        /// <summary>
        ///     Titleblock to be used
        /// </summary>
        public GuidAndNameElementSelector Titleblock { get; set; }

        /// <summary>
        ///     Current project document
        /// </summary>
        [XmlIgnore]
        public Document CurrentProjectDocument { get; set; }

        /// <summary>
        /// The four offsets and the two distances below are plain serialized values; nothing in
        /// this class reads, converts or checks them.
        /// </summary>
        public double OffsetLeft { get; set; }

        public double OffsetRight { get; set; }

        public double OffsetTop { get; set; }

        public double OffsetBottom { get; set; }

        /// <summary>
        ///     Viewport Type
        /// </summary>
        public GuidAndNameElementSelector ViewportType { get; set; }

        public LayoutDirectionHorizontalHolder LayoutDirectionHorizontalHolder { get; set; }

        public LayoutDirectionVerticalHolder LayoutDirectionVerticalHolder { get; set; }

        public double DistanceHorizontal { get; set; }

        public double DistanceVertical { get; set; }

        #endregion

        [XmlIgnore]
        private IList<FamilySymbol> _alltitleblocks = new List<FamilySymbol>();

        /// <summary>
        /// XmlSerializer builds instances through this parameterless constructor and skips
        /// CurrentProjectDocument, so the document is set here from the global setting.
        /// </summary>
        public LayoutRules()
        {
            if (CurrentProjectDocument == null)
                CurrentProjectDocument = GLOBAL_SETTINGS.DocumentStatic;
        }

        public void InitNewDefaultValues(Document doc)
        {
            // Placeholder sheets are left out, so their numbers are neither a starting point nor
            // treated as taken.
            var AllSheets = (from i in new FilteredElementCollector(doc)
                    .OfClass(typeof(ViewSheet))
                    .OfCategory(BuiltInCategory.OST_Sheets).Cast<ViewSheet>()
                where !i.IsPlaceholder
                select i).ToList();

            // This takes the number that sorts first under the default string comparer, for
            // example "A1" before "A10" before "B1", as the seed for the search.
            var lastsheet = AllSheets.OrderBy(x => x.SheetNumber).FirstOrDefault();

            if (lastsheet != null)
            {
                var tempnextNumber = lastsheet.SheetNumber;

                tempnextNumber = FindNewNonExistingSheetNumber(AllSheets, tempnextNumber);

                FirstSheetNumber = tempnextNumber;
            }
            else
                FirstSheetNumber = "A0";
            
            // The second argument is the text used when no localized string is found.
            SheetName = Localization.GetString("SheetNameUnnamed","Unnamed.");
        }

        /// <summary>
        /// Repeatedly bumps the last character until no sheet has the result, comparing
        /// case-sensitively with ==. The loop runs at least once, so the result always differs from
        /// the input. An empty input makes Last() throw.
        /// </summary>
        public static string FindNewNonExistingSheetNumber(IEnumerable<ViewSheet> AllSheets, string tempSheetNumber)
        {
            var sVal = "";
            do
            {
                var x1 = tempSheetNumber.Last();

                // A digit becomes the next integer, so "A1" gives "A2" and "A9" gives "A10". If
                // "A10" is taken, the next pass bumps its final '0' and gives "A11".
                if (char.IsDigit(x1))
                {
                    var convert = int.Parse(x1.ToString());
                    convert++;
                    sVal = convert.ToString();
                }
                else if (char.IsLetter(x1))
                {
                    var x2 = x1;
                    x2++;
                    // Past 'Z' or 'z' the next char is not a letter, so the last character becomes
                    // a double letter of the same case: "BZ" gives "BAA".
                    if (char.IsLetter(x2))
                        sVal = x2.ToString();
                    else
                        sVal = char.IsUpper(x1) ? "AA" : "aa";
                }
                else
                    sVal = x1.ToString() + "1";

                tempSheetNumber = tempSheetNumber.Remove(tempSheetNumber.Length - 1, 1) + sVal;
            } while (AllSheets.Any(x => x.SheetNumber == tempSheetNumber));

            return tempSheetNumber;
        }

        /// <summary>
        ///     Init Titleblock values for Form and Data
        /// </summary>
        /// <param name="doc"></param>
        public void InitTitleblockValues(Document doc)
        {
            var alltitleblocks = GetAllTitleblocks(doc);
            // The symbols are stored in the field, and the options below are built from that
            // field.
            this._alltitleblocks = alltitleblocks;

            if (Titleblock == null || Titleblock.SelectedGUID == null) Titleblock = new GuidAndNameElementSelector();

            var as3 = new List<GuidAndName>();
            // Options are shown as "Family : Type" and keyed by the symbol's UniqueId, which is
            // what SelectedGUID is matched on.
            as3.AddRange(
                this._alltitleblocks.Select(x => new GuidAndName
                {
                    Name = $"{x.FamilyName} : {x.Name}",
                    GUID = x.UniqueId
                }));
            Titleblock.AllTemplates = as3;

            // "-1" marks a selection that has not been chosen yet, and it is replaced by the first
            // title block, or null if there are none.
            if (Titleblock.SelectedGUID.GUID == "-1")
                Titleblock.SelectedGUID = as3.FirstOrDefault();

            Titleblock.SetAndCheckIfTagFamilyIdMismatchOnDocument();
        }

        public static List<FamilySymbol> GetAllTitleblocks(Document doc)
        {
            // Collecting FamilySymbol in the title block category returns the loaded title block
            // types, not the instances placed on sheets.
            var alltitleblocks = new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                .OfClass(typeof(FamilySymbol))
                .Cast<FamilySymbol>().ToList();
            return alltitleblocks;
        }


        /// <summary>
        ///     Init Viewport Type values for for Form and Data
        /// </summary>
        /// <param name="doc"></param>
        public void InitViewportTypeValues(Document doc)
        {
            var currentValidViewportTypes = ViewUtils.GetViewPortTypes(doc);

            // If no viewport types are found, element types are matched on this fixed list of
            // category names instead.
            if (currentValidViewportTypes.Count() == 0)
                currentValidViewportTypes = ViewUtils.GetAllViewportsByElementTypeCategoryName(doc,
                    new[] { "Finestra", "Rzutnia", "Výřez", "Видовой экран" });

            // A stored selection is kept only if its GUID still exists among the current types;
            // otherwise it resets to the first type, or null if there are none.
            if (ViewportType == null || ViewportType.SelectedGUID == null || !currentValidViewportTypes.Any(x => x.UniqueId == ViewportType.SelectedGUID.GUID))
            {
                ViewportType = new GuidAndNameElementSelector();
                ViewportType.SelectedGUID = (from x in currentValidViewportTypes
                    select new GuidAndName
                        {GUID = x.UniqueId, Name = x.Name}).FirstOrDefault();
            }

            // The option list is always rebuilt, even when the stored selection was kept.
            ViewportType.AllTemplates = (from x in currentValidViewportTypes
                select new GuidAndName
                    { GUID = x.UniqueId, Name = x.Name }).ToList();

            ViewportType.SetAndCheckIfTagFamilyIdMismatchOnDocument();
        }

        /// <summary>
        ///     LayoutRule - Direction Values for Form and Data
        /// </summary>
        public void InitLayoutDirectionValues()
        {
            if (LayoutDirectionHorizontalHolder == null) LayoutDirectionHorizontalHolder = new LayoutDirectionHorizontalHolder();

            // A new list on each call keeps repeated calls from adding duplicate entries; it holds
            // one entry per enum value, in enum order.
            LayoutDirectionHorizontalHolder.AllValues = new List<LayoutDirectionHorizontal>();
            Enum.GetValues(typeof(SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionHorizontal)).Cast<SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionHorizontal>()
                .ForEachExt(x => LayoutDirectionHorizontalHolder.AllValues.Add(
                    new LayoutDirectionHorizontal
                        {ValueEnum = x}));

            // An existing selection survives the rebuild; only a missing one defaults to the first
            // enum value.
            if (this.LayoutDirectionHorizontalHolder.SelectedValue == null)
                this.LayoutDirectionHorizontalHolder.SelectedValue = this.LayoutDirectionHorizontalHolder.AllValues.FirstOrDefault();


            if (this.LayoutDirectionVerticalHolder == null) this.LayoutDirectionVerticalHolder = new LayoutDirectionVerticalHolder();

            this.LayoutDirectionVerticalHolder.AllValues = new List<LayoutDirectionVertical>();
            // Vertical direction follows the same steps as horizontal: a fresh list of every enum
            // value, and the first value as default when nothing is selected.
            Enum.GetValues(typeof(SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionVertical)).Cast<SmartViewSheetViewEnums.SheetViewLayoutRuleDirectionVertical>()
                .ForEachExt(x => this.LayoutDirectionVerticalHolder.AllValues.Add(
                    new LayoutDirectionVertical
                        {ValueEnum = x}));
            if (this.LayoutDirectionVerticalHolder.SelectedValue == null)
                this.LayoutDirectionVerticalHolder.SelectedValue = this.LayoutDirectionVerticalHolder.AllValues.FirstOrDefault();
        }
    }
}
