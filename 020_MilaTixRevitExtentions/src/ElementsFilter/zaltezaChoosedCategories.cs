/*
 * Holds a user's choice of categories together with lists of grouping fields, filtering fields and
 * element filter entries, and stores it as XML through the application data helper, under a
 * default file name or a given one. init loads a stored choice and returns null if loading fails,
 * while DefaultValue builds a fresh one with "Category" and "Level" in both field lists.
 * GetDataGridCellFilter turns a grid cell into a DataView row filter built from the grouping
 * fields of the cell's row and the name of the cell's column. The grouping field helpers give a
 * comma sort string, an array of names, and captions copied from grid column headers. Clone copies
 * each list into a new list, so the original and the copy share the same item objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using MilaTix.Revit.Extentions.Global;

namespace MilaTix.Revit.Extentions.ElementsFilter
{
    public class zaltezaChoosedCategories : ICloneable
    {
        public List<zaltezaChoosedCategory> Categories = new List<zaltezaChoosedCategory>();
        public List<zaltezaChoosedCategoryGroupingField> GroupingFields = new List<zaltezaChoosedCategoryGroupingField>();
        public List<zaltezaChoosedCategoryGroupingField> FilteringFields = new List<zaltezaChoosedCategoryGroupingField>();
        public List<ElementFilterInfo> dataFilters = new List<ElementFilterInfo>();

        public static zaltezaChoosedCategories init() {
            return init(GlobalConstants.File_ChosedCats);
        }
        public static zaltezaChoosedCategories init(string fileName) {
            zaltezaChoosedCategories categoriesData=new zaltezaChoosedCategories();
            try
            {
                // The 'as' cast yields null if the helper returns another type. Any exception from
                // the helper also ends in null rather than an empty choice, so callers must check
                // for null.
                categoriesData =
                MilaTix.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(categoriesData.GetType(),
                fileName) as zaltezaChoosedCategories;
            }
            catch (Exception)
            {
                return null;
            }

            return categoriesData;
        }

        /// <summary>
        /// Builds a new instance on each get, so a caller can change the returned lists without
        /// affecting later defaults.
        /// </summary>
        public static zaltezaChoosedCategories DefaultValue
        {
            get
            {
                zaltezaChoosedCategories zaltezaChoosedCategories = new zaltezaChoosedCategories();

                zaltezaChoosedCategories.FilteringFields.AddRange(
                    new zaltezaChoosedCategoryGroupingField[]
                    {
                        new zaltezaChoosedCategoryGroupingField("Category"),
                        new zaltezaChoosedCategoryGroupingField("Level"),
                    });

                zaltezaChoosedCategories.GroupingFields.AddRange(
                    new zaltezaChoosedCategoryGroupingField[]
                    {
                        new zaltezaChoosedCategoryGroupingField("Category"),
                        new zaltezaChoosedCategoryGroupingField("Level"),
                    });

                return zaltezaChoosedCategories;
            }
        }

        /// <summary>
        /// The cell value is cast to int, so a null or non-integer cell throws before any filter is
        /// built. Each clause is added with a leading " AND ", and the first one is cut off at the
        /// end. With grouping fields Category and Level, the result has the form "&lt;Category
        /// clause&gt; AND &lt;Level clause&gt; AND &lt;Name clause&gt;", where GetString4RowFilter
        /// builds each clause from the values in the cell's row.
        /// </summary>
        public string GetDataGridCellFilter(System.Windows.Forms.DataGridViewCell oCell) {
            int cellValue = (int)oCell.Value;
            System.Windows.Forms.DataGridView oDataGridView=oCell.DataGridView;

            string RowFilter = "";

            // Each grouping field name must be a column of the grid, because the DataGridView
            // Cells indexer throws for an unknown column name.
            foreach (zaltezaChoosedCategoryGroupingField zaltezaGroupingField in GroupingFields)
            {
                // The Id field does not go through GetString4RowFilter. DBNull becomes "is null",
                // and any other value, a string or an integer id, is inserted without quotes.
                if (zaltezaGroupingField.FieldName == GlobalConstants.Global_Id)
                {
                    string NullOperator = " AND ";

                    object val = oDataGridView.Rows[oCell.RowIndex].Cells[zaltezaGroupingField.FieldName].Value;
                    if (val is DBNull)
                        NullOperator = NullOperator + "[" + zaltezaGroupingField.FieldName + "] is null";

                    else if ((val) is string)
                    {
                        string s = (val) as string;
                        NullOperator = NullOperator + "[" + zaltezaGroupingField.FieldName + "]=" + s;
                    }
                    else
                        NullOperator = NullOperator + "[" + zaltezaGroupingField.FieldName + "]=" + val;


                    RowFilter = RowFilter + NullOperator;
                    continue;
                }

                RowFilter = RowFilter + " AND " +
                    MilaTix.Revit.Extentions.Utilities.DataSetUtilities.GetString4RowFilter(
                        zaltezaGroupingField.FieldName,
                        oDataGridView.Rows[oCell.RowIndex].Cells[zaltezaGroupingField.FieldName].Value);

            }

            // The clicked column's Name, not its header text, is matched against the Global_Name
            // field, so the grid's columns must be named after values of that field.
            RowFilter = RowFilter + " AND " + MilaTix.Revit.Extentions.Utilities.DataSetUtilities.GetString4RowFilter(GlobalConstants.Global_Name, oDataGridView.Columns[oCell.ColumnIndex].Name);
            // Removes the leading " AND " (five characters). The Name clause is always appended,
            // so the string is always longer than five characters here.
            RowFilter = RowFilter.Substring(5);
            return RowFilter;
        }

        /// <summary>
        /// Adds the category without checking for duplicates. AddCategoryUnic is the variant that
        /// checks.
        /// </summary>
        public void AddCategory(int Id,string Name)
        {
            if (Categories == null)
                Categories = new List<zaltezaChoosedCategory>();

            Categories.Add(new zaltezaChoosedCategory(Id,Name));
        }
        /// <summary>
        /// Each name is looked up in the category table sorted by Name. A name with no match adds
        /// nothing, and a name matching several rows adds each of them. The Id column must hold int
        /// values for the cast to succeed.
        /// </summary>
        public void AddCategories(Autodesk.Revit.DB.Document doc, IEnumerable<string> categoryNames) {
            DataTable allCategoryTable = MyCategories.GetModelCategoryTable(doc, false, false);
            foreach (string _name in categoryNames)
            {
                allCategoryTable.DefaultView.Sort = GlobalConstants.Global_Name;
                DataRowView[] rows = allCategoryTable.DefaultView.FindRows(_name);

                foreach (DataRowView _dr in rows)
                {
                    AddCategory((int)_dr[GlobalConstants.Global_Id], _dr[GlobalConstants.Global_Name].ToString());
                }
            }
        }
        /// <summary>
        /// Compares by Id only. For example, a stored (5, "Walls") blocks adding (5, "Other") even
        /// though the names differ.
        /// </summary>
        public void AddCategoryUnic(int Id,string Name)
        {
            zaltezaChoosedCategory cat = new zaltezaChoosedCategory(Id, Name);
            if (!ContainsCategory(cat))
                Categories.Add(cat);
        }
        /// <summary>
        /// Replaces a null list with an empty one, so the Add call that follows in AddCategoryUnic
        /// cannot hit null.
        /// </summary>
        bool ContainsCategory(zaltezaChoosedCategory item)
        {
            if (Categories == null)
            {
                Categories = new List<zaltezaChoosedCategory>();
                return false;
            }

            foreach (zaltezaChoosedCategory c in Categories)
            {
                if (c.Id == item.Id)
                    return true;
            }
            return false;
        }
        public void AddGroupingField(string Name)
        {
            if (GroupingFields == null)
                GroupingFields = new List<zaltezaChoosedCategoryGroupingField>();

            GroupingFields.Add(new zaltezaChoosedCategoryGroupingField(Name));
        }

        public void Serialize()
        {
            string fileName = GlobalConstants.File_ChosedCats;
            Serialize(fileName);
        }
        public void Serialize(string fileName)
        {
            MilaTix.Utilities.AppDomainUtils.ApplicationData.SerializeXml(this, fileName);
        }
        /// <summary>
        /// For fields Category and Level, the loop builds ",Category,Level", and Substring(1) turns
        /// it into "Category,Level", the form DataView.Sort accepts. An empty list gives "".
        /// </summary>
        public string GetGroupingFieldsSortString()
        {
            string _GroupingFieldsString = "";

            foreach (zaltezaChoosedCategoryGroupingField _gf in this.GroupingFields)
            {
                _GroupingFieldsString = _GroupingFieldsString + "," + _gf.FieldName;
            }

            if (!string.IsNullOrEmpty(_GroupingFieldsString))
                _GroupingFieldsString = _GroupingFieldsString.Substring(1);

            return _GroupingFieldsString;
        }

        public string[] GetGroupingFieldsFieldNames()
        {
            List<string> fieldNames4Adding = new List<string>();
            foreach (zaltezaChoosedCategoryGroupingField _gf in this.GroupingFields)
            {
                fieldNames4Adding.Add(_gf.FieldName);
            }
            return fieldNames4Adding.ToArray();
        }

        /// <summary>
        /// A field whose name is not a column in the grid keeps its previous Caption.
        /// </summary>
        public void SetCaptions4GroupingFieldsField(System.Windows.Forms.DataGridView oDataGridView)
        {
            foreach (zaltezaChoosedCategoryGroupingField _gf in this.GroupingFields)
            {
                if(oDataGridView.Columns.Contains(_gf.FieldName))
                    _gf.Caption = oDataGridView.Columns[_gf.FieldName].HeaderText;
            }
        }

        /// <summary>
        /// Shallow copy: the lists are new, but the items are the same objects, so changing a
        /// field's Caption through the copy also changes it in the original.
        /// </summary>
        public zaltezaChoosedCategories Clone()
        {
            zaltezaChoosedCategories clone = new zaltezaChoosedCategories()
            {
                Categories = new List<zaltezaChoosedCategory>(Categories),
                GroupingFields = new List<zaltezaChoosedCategoryGroupingField>(GroupingFields),
                FilteringFields = new List<zaltezaChoosedCategoryGroupingField>(FilteringFields),
                dataFilters = new List<ElementFilterInfo>(dataFilters),

            };
            return clone;
        }

        public object CloneObject()
        {
            return Clone();
        }

        /// <summary>
        /// The explicit ICloneable member goes through CloneObject to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return CloneObject();
        }

    }

    public class zaltezaChoosedCategory
    {
        public int Id;
        public string Name;

        public zaltezaChoosedCategory() { }
        /// <summary>
        /// The one-argument form stores string.Empty as the Name, not null.
        /// </summary>
        public zaltezaChoosedCategory(int Id) : this(Id, string.Empty) { }
        public zaltezaChoosedCategory(int Id, string Name)
        {
            this.Id = Id;
            this.Name = Name;
        }
    }

    public class zaltezaChoosedCategoryGroupingField
    {
        public string FieldName;
        public string Caption;

        public zaltezaChoosedCategoryGroupingField() { }
        public zaltezaChoosedCategoryGroupingField(string FieldName)
        {
            this.FieldName = FieldName;
        }
    }

}
