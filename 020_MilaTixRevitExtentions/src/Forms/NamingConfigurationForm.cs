/*
 * Dialog that lets the user pick how new types of one Revit family are named: either a fixed
 * standard pattern of name, separator and suffix, or a custom pattern whose suffix must not match
 * a suffix already used by the family's existing types. The caller constructs the form, sets
 * noFamilies, calls Initialize with a family type and category id, then shows it; Initialize
 * supplies the family, suffix and category that the Load handler and the custom-field handlers
 * read. On Load a naming saved for the door or window category is read back from an
 * application-data XML file. Typing in the custom fields infers the name, the separator and the
 * next free suffix from existing type names through regular expressions. OK writes the choice back
 * to the same file and exposes it in ntnReturn, while every close stores the window position and
 * size in static fields for the next instance.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

using Autodesk.Revit.DB;
using MilaTix.ElementUtils;
using MilaTix.Utilities;

using Form = System.Windows.Forms.Form;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using TextBox = System.Windows.Forms.TextBox;

#endregion

namespace MilaTix.Revit.Extentions.Forms
{
	public class NamingConfigurationForm : Form
    {
        #region Variables and Form static values

        /// <summary>
        /// Window position and size shared by all instances: written on every close and applied by
        /// SetPosition on the next Load. A locationX of 0 is read as no saved position.
        /// </summary>
        private static int locationX;
        private static int locationY;
        private static int formHeight;
        private static int formWidth;

        /// <summary>
        /// Result of GetMarkAlgorithm: -1 when the custom name keeps one character class
        /// throughout, the index of the class change when there is exactly one, and -2 when the
        /// class changes more than once.
        /// </summary>
        private int prefixIndex = -1;

        /// <summary>
        /// Character classes compared by GetMarkAlgorithm; Undefined only comes back if
        /// GetSymbolType catches an exception.
        /// </summary>
        private enum SymbolType
        {
            Undefined,
            Numeric,
            Lower,
            Upper
        }

        /// <summary>
        /// Family whose existing types are scanned by every inference and validity check; set by
        /// Initialize.
        /// </summary>
        private Family _family;
        /// <summary>
        /// Suffix shown in the disabled standard suffix box on Load.
        /// </summary>
        private string _standartSuffix;
        private bool firstTime = true;
        
        /// <summary>
        /// Backing table for the grid, with one row per type of _family, built by InitDataTable.
        /// </summary>
        private DataTable _dataTable;

        /// <summary>
        /// Naming chosen when OK passes validation; stays null if the form is closed by Cancel or
        /// by the window frame.
        /// </summary>
        public NewTypeNaming ntnReturn;
        /// <summary>
        /// Matched against the door and window built-in categories to pick which XML file is read
        /// on Load and written on OK; any other value skips both.
        /// </summary>
        public long _namingCategoryId;

        /// <summary>
        /// When true, the grid, the family labels and the custom suffix box are hidden or disabled,
        /// the form is shrunk to 260 pixels high, and the custom-field handlers skip all inference
        /// and validation. Must be set before the form loads.
        /// </summary>
        public bool noFamilies;

        private IContainer components;
        private GroupBox groupBoxStandartTypeNaming;
        private GroupBox groupBoxCustomTypeNaming;
        private DataGridView dataGridView;
        private Label labelSuffix;
        private Label labelSeparator;
        private Label labelName;
        private TextBox standartSufixTextbox;
        private TextBox standartSeparatorTextbox;
        private TextBox standartNameTextbox;
        private Label labelSuffix1;
        private TextBox customNameTextbox;
        private Label labelSeparator1;
        private TextBox customSeparatorTextbox;
        private Label labelName1;
        private TextBox customSufixTextbox;
        private TableLayoutPanel customTableLayoutPanel;
        private TableLayoutPanel tableLayoutPanel2;
        private RadioButton standartRadioButton;
        private RadioButton customRadioButton;
        private Button buttonOK;
        private Label labelFamily;
        private Label labelFamilyTypes;
        private TableLayoutPanel familyLabelsTableLayoutPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private Button buttonCancel;

        #endregion

        #region Initialization

        /// <summary>
        /// Localized texts are applied only at run time, because DesignMode is true inside the
        /// designer. labelFamily gets its localized caption here, and Initialize later appends the
        /// family name to it.
        /// </summary>
        public NamingConfigurationForm()
		{
			InitializeComponent();
            if (!DesignMode)
            {
                Ac.Mui.Localization.SetControlsText(this);

                labelFamily.Text = Ac.Mui.Localization.GetString("comboBoxItemSearchControlSearchFamilyName") + ": ";
            }
        }

        /// <summary>
        /// Finds where the custom name switches character class. For example, in "AB12" A and B are
        /// Upper and 1 is Numeric, giving one change at index 2, so prefixIndex becomes 2; "A1b"
        /// changes at 1 and again at 2, so prefixIndex becomes -2. Reads the textbox, not a
        /// parameter, and needs at least one character because the first one is read before the
        /// loop.
        /// </summary>
        private void GetMarkAlgorithm()
        {
            string name = customNameTextbox.Text;
            prefixIndex = -1;

            char symbol = name[0];
            SymbolType st = GetSymbolType(symbol);

            for (int i = 1; i <= name.Length-1; ++i)
                {
                    char elem = name[i];
                    SymbolType temp = GetSymbolType(elem);

                    if (temp != st)
                    {
                        // A second class change marks the name with -2 and stops the scan.
                        if (prefixIndex >= 0)
                        {
                            prefixIndex = -2;
                            break;
                        }

                        prefixIndex = i;
                    }
                    
                    st = temp;
                }
        }

        /// <summary>
        /// Digits are tested first, so they never reach the case test. Any other character that
        /// ToLower leaves unchanged, including spaces and punctuation, is classed as Lower; only
        /// characters that ToLower alters count as Upper.
        /// </summary>
        private SymbolType GetSymbolType(char character)
        {
            SymbolType sbType = SymbolType.Undefined;
            try
            {
                if (Char.IsNumber(character))
                    return SymbolType.Numeric;

                if (character == Char.ToLower(character))
                    return SymbolType.Lower;
                else
                    return SymbolType.Upper;
            }
            catch (Exception)
            {}

            return sbType;
        }

        /// <summary>
        /// Splits currentEndName at the prefixIndex computed from the custom name textbox, keeps
        /// the leading part, and converts the rest to a number and back. The value is not
        /// incremented: "X12" with prefixIndex 1 returns "X12", and "ab" becomes 28 and then "ab"
        /// again. Returns an empty string when the name changes class more than once.
        /// </summary>
        private string GetNextSymbol(string currentEndName)
        {
            string suffix = "";

            GetMarkAlgorithm();

            if (prefixIndex == -2)
                return "";

            string nameExtr = "";
            string name = currentEndName;

            if (prefixIndex > 0)
            {
                nameExtr = currentEndName.Substring(0, prefixIndex);
                name = currentEndName.Substring(prefixIndex);
            }

            // Any uppercase character makes the whole tail uppercase, so "aB" is read as "AB" (28)
            // rather than being treated as mixed case.
            bool capitalLetters = name != name.ToLower();

            if (capitalLetters)
            {
                name = name.ToUpper();
            }
            else
            {
                name = name.ToLower();
            }
            string endElement = name;

            int number = 0;
            bool isNumber = false;

            // Only FormatException is caught, so a digit string beyond the int range throws
            // OverflowException out of the method.
            try
            {
                number = Convert.ToInt32(endElement);
                isNumber = true;
            }
            catch (FormatException)
            {
            }

            // Letter tails go through the base-26 converters. A tail containing anything other
            // than letters of its case yields 0, which converts back to an empty string and leaves
            // only the prefix.
            if (!isNumber)
            {
                if (capitalLetters)
                {
                    number = LetterToNumber(endElement);
                }
                else
                {
                    number = LetterToNumberLower(endElement);
                }
            }

            int incNumber = number;

            if (isNumber)
            {
                suffix = nameExtr + incNumber;
            }
            else
            {
                if (capitalLetters)
                    suffix = nameExtr + NumberToLetter(incNumber);
                else
                    suffix = nameExtr + NumberToLetterLower(incNumber);
            }

            return suffix;
        }

        /// <summary>
        /// True when no character is lowercase, so digits, symbols and the empty string all count
        /// as upper. IsUpper and IsLower can both be true for the same input, so callers decide
        /// which one they test first.
        /// </summary>
        public static bool IsUpper(string value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (Char.IsLower(value[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True when no character is uppercase; digit strings and the empty string also pass.
        /// </summary>
        public static bool IsLower(string value)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if (Char.IsUpper(value[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Must be called before the form is shown. Only the type's Family is kept, and the grid
        /// lists all of that family's types. Calling it twice appends the family name to the label
        /// a second time.
        /// </summary>
        public void Initialize(string standartSuffix, FamilySymbol familyElementSymbol, long namingCategoryId)
        {
            _standartSuffix = standartSuffix;
            _family = familyElementSymbol.Family;

            _namingCategoryId = namingCategoryId;

            labelFamily.Text += _family.Name;

            // Init the DataTable
            InitDataTable();

            // Fill our DataGridView
            FillGridView();
        }

        /// <summary>
        /// Restores the last saved window bounds, or puts a first-ever form at 100,100 with its
        /// designer size. A form last closed at x = 0 is treated as never placed.
        /// </summary>
        private void SetPosition()
        {
            if (locationX != 0)
            {
                Location = new Point(locationX, locationY);
                Size = new Size(formWidth, formHeight);
            }
            else
            {
                Location = new Point(100, 100);
            }
        }

        #endregion

        #region Algorithm Stuff

        /// <summary>
        /// A candidate suffix is rejected when its all-lowercase or all-uppercase spelling equals a
        /// suffix already used after the separator in some type name. For types "D-1" and "D-a"
        /// with separator "-", "A" is rejected because "a" exists. Empty tails are never collected,
        /// so an empty candidate is always valid.
        /// </summary>
        private bool isValidSymbol(string separator, string symbolToCheck, Family fam)
        {
            List<string> symbols = findFamilyTypesHavingSeparator(separator, fam);
            
            bool isValid = true;
            if (symbols.Contains(symbolToCheck.ToLower()))
            {
                isValid = false;
            }
            if (symbols.Contains(symbolToCheck.ToUpper()))
            {
                isValid = false;
            }
             
            return isValid;
        }

        /// <summary>
        /// Searches all FamilyTypes and returns the characters after the given Separator.
        /// </summary>
        /// <param name="separator"></param>
        /// <returns></returns>
        private List<string> findFamilyTypesHavingSeparator(string separator, Family _family)
        {
            // Empty tails are dropped, so types that lack the separator or end with it contribute
            // nothing; duplicate tails are kept. The parameter shadows the field of the same name.
            List<string> outList = new List<string>();

            string afterSep = "";
            foreach (FamilySymbol s in ElementInfoUtils.Symbols(_family))
            {
                afterSep = getSymbolsAfterSeparator(s.Name, separator);
                if (afterSep != "")
                {
                    outList.Add(afterSep);
                }
                afterSep = "";
            }

            return outList;
        }

        /// <summary>
        /// TypeID holds the ElementId and is hidden by FillGridView; only Type Name is displayed.
        /// </summary>
        private void InitDataTable()
        {
            // create the datatable
            _dataTable = new DataTable("FamilyTypes");

            _dataTable.Columns.Add("TypeID", typeof(ElementId));
            _dataTable.Columns.Add("Type Name", typeof(string));

            foreach (FamilySymbol fs in ElementInfoUtils.Symbols(_family))
            {
                DataRow _row = _dataTable.NewRow();

                _row["TypeID"] = fs.Id;
                _row["Type Name"] = fs.Name;

                _dataTable.Rows.Add(_row);
            }
        }

        /// <summary>
        /// Expects the table to have TypeID first and Type Name second. The header lookup sits
        /// inside a try block, so a failed localization lookup leaves the column's default header.
        /// </summary>
        private void FillGridView()
        {
            dataGridView.DataSource = _dataTable;

            dataGridView.Columns[0].Visible = false;

            // The name column is sized to the grid's current width less 80 pixels.
            dataGridView.Columns[1].Width = dataGridView.Width - 80;

            try
            {
                dataGridView.Columns["Type Name"].HeaderText = Ac.Mui.Localization.GetString("comboBoxItemSearchControlSearchFamilyTypeName");
            }
            catch { }
        }

        /// <summary>
        /// Rebinds the grid to a subset of types without localizing the header again.
        /// </summary>
        private void FillGridView(Dictionary<FamilySymbol, string> dc)
        {
            dataGridView.DataSource = GetDataTableFromDictionary(dc);

            dataGridView.Columns[0].Visible = false;

            dataGridView.Columns[1].Width = dataGridView.Width - 80;
        }

        /// <summary>
        /// Builds the same two-column shape as InitDataTable from the dictionary keys; the string
        /// values are not copied.
        /// </summary>
        private DataTable GetDataTableFromDictionary(Dictionary<FamilySymbol, string> dc)
        {
            DataTable retDataTable = new DataTable("ValidFamilies");

            retDataTable.Columns.Add("TypeID", typeof(ElementId));
            retDataTable.Columns.Add("Type Name", typeof(string));

            foreach (KeyValuePair<FamilySymbol, string> kvp in dc)
            {
                DataRow _row = retDataTable.NewRow();

                _row["TypeID"] = kvp.Key.Id;
                _row["Type Name"] = kvp.Key.Name;

                retDataTable.Rows.Add(_row);
            }
            return retDataTable;
        }

        #endregion

        
        /// <summary>
        /// Runs when the form is first shown. It enables the custom or standard fields to match the
        /// radio state set in the designer, sizes the form for noFamilies, and fills the standard
        /// fields. It then loads any saved custom naming, whose assignments raise the textbox and
        /// radio handlers, and finally restores the saved bounds.
        /// </summary>
        private void NewTypeNamingForm_Load(object sender, EventArgs e)
		{
            
            
                if (standartRadioButton.Checked)
                {
                    customNameTextbox.Enabled = false;
                    customSeparatorTextbox.Enabled = false;
                    customSufixTextbox.Enabled = false;
                }
                else
                {
                    standartNameTextbox.Enabled = false;
                    standartSufixTextbox.Enabled = false;
                    standartSeparatorTextbox.Enabled = false;
                }

                // With no families the form is set to 260 pixels: AutoSize is switched off so the
                // height assignment sticks, then back on so the form can still grow and shrink to
                // its remaining controls.
                if (noFamilies)
                {
                    customSufixTextbox.Enabled = false;
                    familyLabelsTableLayoutPanel.Visible = false;
                    dataGridView.Visible = false;
                    AutoSize = false;
                    Height = 260;
                    AutoSize = true;
                }
                else
                {
                    AutoSize = false;
                    // 260 is the compact height, so a normal form that comes out at that height is
                    // enlarged to 490 to show the grid.
                    if (Height == 260)
                    {
                        Height = 490;
                    }
                }



            // The standard fields are display-only: they start disabled in the designer and
            // nothing here enables them.
            standartNameTextbox.Text = Ac.Mui.Localization.GetString("globalCaptionWidthxHeight");
            standartSeparatorTextbox.Text = " ";
            standartSufixTextbox.Text = _standartSuffix;

            NewTypeNaming ntn = null;

            // Only the door and window categories have a stored naming; any other category keeps
            // the designer default of standard naming.
            switch (_namingCategoryId)
            {
                case (long)BuiltInCategory.OST_Doors:
                    ntn = (NewTypeNaming)MilaTix.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.DoorsTypeNamingFile);
                    break;
                case (long)BuiltInCategory.OST_Windows:
                    ntn = (NewTypeNaming)MilaTix.Utilities.AppDomainUtils.ApplicationData.DeserializeXml(typeof(NewTypeNaming), TypeNamingXML.WindowsTypeNamingFile);
                    break;
            }

            if (ntn != null)
            {
                // "default" in Name is the marker btnOK_Click writes for standard naming, so a
                // custom name that is literally "default" reads back as standard.
                if (ntn.Name != "default")
                {
                    // Each assignment raises the textbox's TextChanged handler. Setting the
                    // separator rewrites the name and resets the suffix to the first free one, and
                    // setting the name may rewrite the separator, so the saved suffix can be
                    // replaced by a computed one.
                    customSufixTextbox.Text = ntn.Suffix;
                    customSeparatorTextbox.Text = ntn.Separator;
                    customNameTextbox.Text = ntn.Name;

                    // Checking the custom radio button raises customRadioButton_CheckedChanged,
                    // which enables the custom fields again if they were disabled above.
                    customRadioButton.Checked = true;
                }
                else
                {
                    standartRadioButton.Checked = true;
                }
            }

            SetPosition();

            // SetPosition may have restored a 260-pixel height saved from an earlier form that had
            // no families, so the expansion check is repeated after it.
            if (!noFamilies)
            {
                AutoSize = false;
                if (Height == 260)
                {
                    Height = 490;
                }

            }
        }

        /// <summary>
        /// Only disables. The standard fields stay disabled as well, so while standard is chosen no
        /// naming field is editable.
        /// </summary>
        private void standartRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (standartRadioButton.Checked)
            {
                customNameTextbox.Enabled = false;
                customSeparatorTextbox.Enabled = false;
                customSufixTextbox.Enabled = false;
            }
        }

        /// <summary>
        /// With no families the suffix box stays disabled, because there are no existing types to
        /// check it against.
        /// </summary>
        private void customRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (customRadioButton.Checked)
            {
                customNameTextbox.Enabled = true;
                customSeparatorTextbox.Enabled = true;
                customSufixTextbox.Enabled = true;
                if (noFamilies)
                {
                    customSufixTextbox.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Custom naming needs a non-empty name and separator; the suffix may be empty. Standard
        /// naming is stored as "default" in all three fields, which NewTypeNamingForm_Load
        /// recognises. The choice is written to the category's XML file only for doors and windows,
        /// but ntnReturn is set for every category. No DialogResult is set here, so callers tell OK
        /// from Cancel by whether ntnReturn is null.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
		{
            NewTypeNaming ntn = null;
            if (customRadioButton.Checked)
            {
                if (customNameTextbox.Text.Length == 0)
                {
                    string message = Ac.Mui.Localization.GetString("messageEnterTypeNamingNameValue");
                    string title = Ac.Mui.Localization.GetString("globalCaptionMessage");
                    MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                if (customSeparatorTextbox.Text.Length == 0)
                {
                    string message = Ac.Mui.Localization.GetString("messageEnterTypeNamingSeparatorValue");
                    string title = Ac.Mui.Localization.GetString("globalCaptionMessage");
                    MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }

                ntn = new NewTypeNaming(customNameTextbox.Text, customSeparatorTextbox.Text, customSufixTextbox.Text);
            }
            else
            {
                ntn = new NewTypeNaming("default", "default", "default");
            }


            switch (_namingCategoryId)
            {
                case (long)BuiltInCategory.OST_Doors:
                    MilaTix.Utilities.AppDomainUtils.ApplicationData.SerializeXml(ntn, TypeNamingXML.DoorsTypeNamingFile);
                    break;
                case (long)BuiltInCategory.OST_Windows:
                    MilaTix.Utilities.AppDomainUtils.ApplicationData.SerializeXml(ntn, TypeNamingXML.WindowsTypeNamingFile);
                    break;
            }
            ntnReturn = ntn;

            Close();
        }

        /// <summary>
        /// Writes the naming to a fixed file path; any exception, including a refused write, is
        /// swallowed.
        /// </summary>
        public static void SerializeToXML(NewTypeNaming ntn)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(NewTypeNaming));

                TextWriter tw = new StreamWriter(@"C:\ntn.xml");

                serializer.Serialize(tw, ntn);
                tw.Close();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Reads the fixed file back; returns null if the file is missing or unreadable, because
        /// every exception is swallowed.
        /// </summary>
        private static NewTypeNaming DeserializeFromXML()
        {
            NewTypeNaming ntn = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(NewTypeNaming));

                TextReader tr = new StreamReader(@"C:\ntn.xml");

                ntn = (NewTypeNaming)serializer.Deserialize(tr);

                tr.Close();
            }
            catch (Exception)
            { }
            return ntn;
        }

        /// <summary>
        /// Searches all FamilyTypes and returns the characters after the given Separator.
        /// </summary>
        /// <param name="separator"></param>
        /// <returns></returns>
        private Dictionary<FamilySymbol, string> findFamilyTypesHavingSeparator(string separator)
        {
            Dictionary<FamilySymbol, string> outDictionary = new Dictionary<FamilySymbol, string>();

            string afterSep = "";
            foreach (FamilySymbol s in ElementInfoUtils.Symbols(_family))
            {
                afterSep = getSymbolsAfterSeparator(s.Name, separator);
                if (afterSep != "")
                {
                    outDictionary.Add(s, afterSep);
                }
                afterSep = "";
            }

            return outDictionary;
        }

        /// <summary>
        /// Maps each type to the text before the last occurrence of separator, leaving out types
        /// where that text is empty.
        /// </summary>
        private Dictionary<FamilySymbol, string> findFamilyTypesHavingSeparatorBefore(string separator)
        {
            Dictionary<FamilySymbol, string> outDictionary = new Dictionary<FamilySymbol, string>();

            string afterSep = "";
            foreach (FamilySymbol s in ElementInfoUtils.Symbols(_family))
            {
                afterSep = getSymbolsBeforeSeparator(s.Name, separator);
                if (afterSep != "")
                {
                    outDictionary.Add(s, afterSep);
                }
                afterSep = "";
            }

            return outDictionary;
        }

        /// <summary>
        /// Returns the text after the last occurrence of separator in name, or an empty string. The
        /// leading greedy .* pushes the split to the last occurrence, so "Door-A-2" with "-" gives
        /// "2". Only the eight single-character metacharacters listed are escaped. Other characters
        /// and multi-character separators go into the pattern as typed, and a pattern that the
        /// Regex constructor rejects yields an empty string through the catch.
        /// </summary>
        private string getSymbolsAfterSeparator(string name, string separator)
        {
            // i give in the patterns by sight. Probably a good candidate for an array of strings
            if (separator == "*") { separator = @"\*"; }
            if (separator == ".") { separator = @"\."; }
            if (separator == "+") { separator = @"\+"; }
            if (separator == "?") { separator = @"\?"; }
            if (separator == "(") { separator = @"\("; }
            if (separator == ")") { separator = @"\)"; }
            if (separator == "[") { separator = @"\["; }
            if (separator == "]") { separator = @"\]"; }

            string pattern = ".*" +  separator + "(?<afterSeparator>.*)";
            pattern = pattern.ToString();
            string returnString = "";
            try
            {
                Regex r = new Regex(pattern);
                // The pattern needs the separator, so at most one non-empty match is found. With
                // an empty separator the captured group is always empty, so the result stays
                // empty.
                foreach (Match m in r.Matches(name))
                {

                    returnString = m.Groups["afterSeparator"].Value;
                }
            }
            catch
            { }
            return returnString;
        }

        /// <summary>
        /// Mirror of getSymbolsAfterSeparator: the greedy group takes everything up to the last
        /// occurrence of separator, so "Door-A-2" with "-" gives "Door-A".
        /// </summary>
        private string getSymbolsBeforeSeparator(string name, string separator)
        {
            // i give in the patterns by sight. Probably a good candidate for an array of strings
            if (separator == "*") { separator = @"\*"; }
            if (separator == ".") { separator = @"\."; }
            if (separator == "+") { separator = @"\+"; }
            if (separator == "?") { separator = @"\?"; }
            if (separator == "(") { separator = @"\("; }
            if (separator == ")") { separator = @"\)"; }
            if (separator == "[") { separator = @"\["; }
            if (separator == "]") { separator = @"\]"; }

            string pattern = "(?<beforeSeparator>.*)" + separator + ".*";
            pattern = pattern.ToString();
            string returnString = "";
            try
            {
                Regex r = new Regex(pattern);
                foreach (Match m in r.Matches(name))
                {

                    returnString = m.Groups["beforeSeparator"].Value;
                }
            }
            catch
            { }
            return returnString;
        }

        /// <summary>
        /// Returns the suffix that follows symbol. Integers are incremented ("9" gives "10", "-5"
        /// gives "-4"). Letters step in bijective base 26 within their case, so "z" gives "aa" and
        /// "AZ" gives "BA". A mixed-case value such as "Ab" and the empty string give an empty
        /// result. A lowercase value containing digits, such as "a1", converts to 0 and so comes
        /// back as "a".
        /// </summary>
        public string getNextSymbolFromSymbol(string symbol)
        {
            
            string outSuffix = "";
            if (symbol != "")
            {
                bool isInt = false;
                int number = 0;
                try
                {
                    number = Convert.ToInt32(symbol);
                    isInt = true;
                }
                catch (FormatException)
                {
                }

                if (isInt)
                {
                    number++;
                    outSuffix = number.ToString();
                    return outSuffix;
                }
                else
                {
                    // check if lower case
                    if (IsLower(symbol))
                    {
                        // go one up from a
                        outSuffix = NumberToLetterLower(LetterToNumberLower(symbol) + 1);
                    }
                    else if (IsUpper(symbol))
                    {
                        // go one up from A
                        outSuffix = NumberToLetter(LetterToNumber(symbol) + 1);
                    }
                }
            }

            return outSuffix;
        }

        /// <summary>
        /// Searches all FamilyTypes and returns the highest String after the given separator
        /// </summary>
        /// <param name="separator"></param>
        /// <returns></returns>
        private string getLattestSymbol(string separator)
        {
            List<string> symbols = new List<string>();
            int index = 0;
            if (separator != "")
            {
                string afterSep = "";
                foreach (FamilySymbol s in ElementInfoUtils.Symbols(_family))
                {
                    afterSep = getSymbolsAfterSeparator(s.Name, separator);
                    if (afterSep != "")
                    {
                        symbols.Add(afterSep);
                    }
                    afterSep = "";
                }

                // lowestValue holds the largest value seen so far, starting at 0.
                int lowestValue = 0;
                int comparableValue = 0;
                foreach (string symbol in symbols)
                {
                    bool isInt = false;
                    int number = 0;
                    try
                    {
                        number = Convert.ToInt32(symbol);
                        isInt = true;
                    }
                    catch (FormatException)
                    {
                    }

                    if (isInt)
                    {
                        comparableValue = number;

                        if (comparableValue > lowestValue)
                        {
                            // IndexOf returns the first equal tail, so duplicates resolve to their
                            // first position.
                            index = symbols.IndexOf(symbol);
                            lowestValue = comparableValue;
                        }
                    }
                    else
                    {
                        // check if lower case
                        if (IsLower(symbol))
                        {
                            comparableValue = LetterToNumberLower(symbol);
                            if (comparableValue > lowestValue)
                            {
                                index = symbols.IndexOf(symbol);
                                lowestValue = comparableValue;
                            }
                        }
                        else if (IsUpper(symbol))
                        {
                            comparableValue = LetterToNumber(symbol);
                            if (comparableValue > lowestValue)
                            {
                                index = symbols.IndexOf(symbol);
                                lowestValue = comparableValue;
                            }
                        }
                    }
                }
                if (symbols.Count == 0)
                {
                    return "";
                }

            }
            else
            {
                return "";
            }
            return symbols[index];
        }

        /// <summary>
        /// Searches all FamilyTypes and returns the lowest String after the given separator
        /// </summary>
        /// <param name="separator"></param>
        /// <returns></returns>
        private string getEarliestSymbol(string separator)
        {
            List<string> symbols = new List<string>();
            int index = 0;
            if (separator != "")
            {
                string afterSep = "";
                foreach (FamilySymbol s in ElementInfoUtils.Symbols(_family))
                {
                    afterSep = getSymbolsAfterSeparator(s.Name, separator);
                    if (afterSep != "")
                    {
                        symbols.Add(afterSep);
                    }
                    afterSep = "";
                }

                int predecessorValue = 1000;
                int comparableValue = 0;
                foreach (string symbol in symbols)
                {

                    bool isInt = false;
                    int number = 0;
                    try
                    {
                        number = Convert.ToInt32(symbol);
                        isInt = true;
                    }
                    catch (FormatException)
                    {
                    }

                    if (isInt)
                    {
                        comparableValue = number;

                        if (comparableValue < predecessorValue)
                        {
                            index = symbols.IndexOf(symbol);
                            predecessorValue = comparableValue;
                            continue;
                        }
                    }

                    // check if lower case
                    if (IsLower(symbol))
                    {
                        comparableValue = LetterToNumberLower(symbol);
                        if (comparableValue < predecessorValue)
                        {
                            index = symbols.IndexOf(symbol);
                            predecessorValue = comparableValue;
                        }
                    }
                    else if (IsUpper(symbol))
                    {
                        comparableValue = LetterToNumber(symbol);
                        if (comparableValue < predecessorValue)
                        {
                            index = symbols.IndexOf(symbol);
                            predecessorValue = comparableValue;
                        }
                    }
                }
                if (symbols.Count == 0)
                {
                    return "";
                }

            }
            else
            {
                return "";
            }
            return symbols[index];
        }

        /// <summary>
        /// Returns the text before the separator when every type that contains the separator shares
        /// that text, and an empty string otherwise or when no type contains it. Types "Door-1" and
        /// "Door-2" with "-" give "Door"; adding "Gate-3" gives an empty string.
        /// </summary>
        private string FormatNameIfPossible(Dictionary<FamilySymbol, string> vf, string separator)
        {
            // gets all symbols before separator
            Dictionary<FamilySymbol, string> dc = new Dictionary<FamilySymbol, string>();

            string beforeSep = "";
            foreach (FamilySymbol s in ElementInfoUtils.Symbols(_family))
            {
                beforeSep = getSymbolsBeforeSeparator(s.Name, separator);
                if (beforeSep != "")
                {
                    dc.Add(s, beforeSep);
                }
                beforeSep = "";
            }

            string output = "";
            bool firstTime = true;
            bool valid = true;
            //check if every symbol is the same
            foreach (KeyValuePair<FamilySymbol, string> kvp in dc)
            {
                if (firstTime)
                {
                    output = kvp.Value;
                    firstTime = false;
                    valid = false;
                }
                else
                {
                    if (kvp.Value != output)
                    {
                        valid = false;
                        output = "";
                        break;
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Uses name as the split text and returns the first character after it when every type
        /// containing the name agrees on that character. Types "Door-1" and "Door-2" with name
        /// "Door" give "-", while "Door-1" and "Door_2" give an empty string. The name is passed in
        /// as a regex separator, so only the same eight single metacharacters are escaped.
        /// </summary>
        private string FormatSeparatorIfPossible(Dictionary<FamilySymbol, string> vf, string name)
        {
            // gets all symbols after the name
            Dictionary<FamilySymbol, string> dc = new Dictionary<FamilySymbol, string>();

            string afterSep = "";
            foreach (FamilySymbol s in ElementInfoUtils.Symbols(_family))
            {
                afterSep = getSymbolsAfterSeparator(s.Name, name);
                if (afterSep != "")
                {
                    dc.Add(s, afterSep);
                }
                afterSep = "";
            }

            string output = "";
            bool firstTime = true;
            bool valid = true;


            //check if every first symbol is the same
            foreach (KeyValuePair<FamilySymbol, string> kvp in dc)
            {
                if (firstTime)
                {
                    if (kvp.Value.Length != 0)
                    {
                        output = kvp.Value[0].ToString();
                        firstTime = false;
                        valid = false;
                    }

                }
                else
                {
                    if (kvp.Value.Length != 0)
                    {
                        if (kvp.Value[0].ToString() != output)
                        {
                            valid = false;
                            output = "";
                            break;
                        }
                    }
                }
            }
            return output;
        }

        /// <summary>
        /// Same computation as the two-argument overload; the result depends only on the separator.
        /// </summary>
        private string FormatNameIfPossible(Dictionary<FamilySymbol, string> vf, string separator, string name)
        {
            // gets all symbols before separator
            Dictionary<FamilySymbol, string> dc = new Dictionary<FamilySymbol, string>();

            string afterSep = "";
            foreach (FamilySymbol s in ElementInfoUtils.Symbols(_family))
            {
                afterSep = getSymbolsBeforeSeparator(s.Name, separator);
                if (afterSep != "")
                {
                    dc.Add(s, afterSep);
                }
                afterSep = "";
            }

            string output = "";
            bool firstTime = true;
            bool valid = true;
            //check if every symbol is the same
            foreach (KeyValuePair<FamilySymbol, string> kvp in dc)
            {
                if (firstTime)
                {
                    output = kvp.Value;
                    firstTime = false;
                    valid = false;
                }
                else
                {
                    if (kvp.Value != output)
                    {
                        valid = false;
                        output = "";
                        break;
                    }
                }
            }
            return output;
        }
        
        /// <summary>
        /// Bijective base 26 with no zero digit: 1 gives "a", 26 gives "z", 27 gives "aa" and 28
        /// gives "ab". 0 returns the empty string, which also ends the recursion.
        /// </summary>
        public static string NumberToLetterLower(int number)
        {
            if (number == 0)
                return "";
            else
                return NumberToLetterLower((number - 1) / 26) + (char)('a' + (number - 1) % 26);
        }

        /// <summary>
        /// Inverse of NumberToLetterLower, read from the last character, which counts as units,
        /// toward the first. For "ab", b adds 2 and a adds 26 × 1, giving 28. Any character outside
        /// a–z makes the whole result 0, and an empty string also gives 0.
        /// </summary>
        public static int LetterToNumberLower(string letters)
        {
            int len = letters.Length - 1;
            int basis = (int)'a';
            int number = 0;
            int unitsCount = 0;
            for (int i = len; i >= 0; i -= 1)
            {
                if ((letters[i] < 'a') || (letters[i] > 'z'))
                    return 0;

                if (i == len)
                    number += ((letters[i] - basis) + 1);
                else
                {
                    unitsCount += 1;
                    number += Convert.ToInt32(Math.Pow(26, unitsCount)) * ((letters[i] - basis) + 1);
                }
            }
            return number;
        }

        /// <summary>
        /// Uppercase counterpart of NumberToLetterLower: 1 gives "A" and 27 gives "AA".
        /// </summary>
        public static string NumberToLetter(int number)
        {
            if (number == 0)
                return "";
            else
                return NumberToLetter((number - 1) / 26) + (char)('A' + (number - 1) % 26);
        }

        /// <summary>
        /// Uppercase counterpart of LetterToNumberLower: "AZ" gives 26 + 26 = 52, and any character
        /// outside A–Z gives 0.
        /// </summary>
        public static int LetterToNumber(string letters)
        {
            int len = letters.Length - 1;
            int basis = (int)'A';
            int number = 0;
            int unitsCount = 0;
            for (int i = len; i >= 0; i -= 1)
            {
                if ((letters[i] < 'A') || (letters[i] > 'Z'))
                    return 0;

                if (i == len)
                    number += ((letters[i] - basis) + 1);
                else
                {
                    unitsCount += 1;
                    number += Convert.ToInt32(Math.Pow(26, unitsCount)) * ((letters[i] - basis) + 1);
                }
            }
            return number;
        }

        private void NameLabel_Click(object sender, EventArgs e)
        {

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When the custom separator changes, infers the common name before it, resets the suffix
        /// to the first value of its current kind, then advances it until no existing type uses it
        /// after the new separator.
        /// </summary>
        private void customSeparatorTextbox_TextChanged(object sender, EventArgs e)
        {
            if (!noFamilies)
            {
                TextBox tb = sender as TextBox;
                Dictionary<FamilySymbol, string> vf = findFamilyTypesHavingSeparator(tb.Text);

                string suffix = "";
                // Writing the name box raises customNameTextbox_TextChanged, which can write a
                // different separator back into this box and run this handler again.
                string name = FormatNameIfPossible(vf, tb.Text);
                customNameTextbox.Text = name;

                string suffixSymbol = customSufixTextbox.Text;

                bool isNumber = false;
                int number = 0;
                try
                {
                    number = Convert.ToInt32(suffixSymbol);
                    isNumber = true;
                }
                catch (Exception)
                {
                }

                // The suffix kind is taken from the current text: a number restarts at "1", a
                // non-empty value without lowercase letters at "A", and an empty value or one with
                // a lowercase letter at "a". Each write raises customSufixTextbox_TextChanged,
                // which checks the suffix against the separator and switches OK on or off.
                if (isNumber)
                {
                    customSufixTextbox.Text = "1";
                    suffix = "1";
                }
                else
                {

                    if (IsUpper(suffixSymbol))
                    {
                        if (suffixSymbol != "")
                        {
                            customSufixTextbox.Text = "A";
                            suffix = "A";
                        }
                        else
                        {
                            customSufixTextbox.Text = "a";
                            suffix = "a";
                        }
                    }
                    else
                    {
                        customSufixTextbox.Text = "a";
                        suffix = "a";
                    }
                }

                string symbol = getLattestSymbol(tb.Text);

                // Steps through "a", "b", "c" and so on until a suffix is free: with types "D-a"
                // and "D-b" and separator "-", the loop ends at "c". It ends because
                // getNextSymbolFromSymbol either reaches an unused value or returns an empty
                // string, which isValidSymbol accepts.
                while (!isValidSymbol(tb.Text, suffix, _family))
                {
                    suffix = getNextSymbolFromSymbol(suffix);
                }
                

                if (suffix != "")
                {
                    bool isInt = false;
                    int number2 = 0;
                    try
                    {
                        number2 = Convert.ToInt32(suffix);
                        isInt = true;
                    }
                    catch (FormatException)
                    {
                    }
                    // A numeric suffix returns early and leaves the separator box colours as they
                    // are.
                    if (isInt)
                    {
                        customSufixTextbox.Text = number2.ToString();
                        return;
                    }
                    else
                    {
                        // check if lower case
                        if (IsLower(suffix))
                        {
                            // Letters are converted to a number and back, which writes the same
                            // letters in the same case.
                            int number3 = LetterToNumberLower(suffix);
                            customSufixTextbox.Text = NumberToLetterLower(number3);
                        }
                        else if (IsUpper(suffix))
                        {
                            int number4 = LetterToNumber(suffix);
                            customSufixTextbox.Text = NumberToLetter(number4);
                        }

                    }
                }

                // For letter suffixes the separator box is set back to white background and black
                // text.
                tb.BackColor = Color.White;
                tb.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Turns the suffix box red and disables OK when the suffix already follows the separator
        /// in an existing type name; an empty suffix always passes. With no families the check is
        /// skipped, and OK keeps its current state.
        /// </summary>
        private void customSufixTextbox_TextChanged(object sender, EventArgs e)
        {
            if (!noFamilies)
            {
                TextBox tb = sender as TextBox;
                string enteredSufix = tb.Text;

                if (!isValidSymbol(customSeparatorTextbox.Text, enteredSufix, _family))
                {
                    tb.BackColor = Color.Red;
                    tb.ForeColor = Color.Black;

                    buttonOK.Enabled = false;
                }
                else
                {
                    tb.BackColor = Color.White;
                    tb.ForeColor = Color.Black;

                    buttonOK.Enabled = true;
                }
            
            }
        }

        /// <summary>
        /// When the custom name changes, proposes as separator the first character that follows the
        /// name in every type containing it. The separator is left alone if the types disagree or
        /// none match. Writing the separator raises its handler, which recomputes the name and the
        /// suffix.
        /// </summary>
        private void customNameTextbox_TextChanged(object sender, EventArgs e)
        {
            if (!noFamilies)
            {
                TextBox tb = sender as TextBox;
                Dictionary<FamilySymbol, string> vf = findFamilyTypesHavingSeparatorBefore(tb.Text);

                string tempSep = FormatSeparatorIfPossible(vf, tb.Text);

                if (tempSep != "")
                {
                    customSeparatorTextbox.Text = tempSep;
                }
            }
        }

        /// <summary>
        /// Runs on every close, whether by OK, Cancel or the window frame, and stores the bounds in
        /// the static fields that SetPosition reads for the next instance.
        /// </summary>
        private void NamingConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            locationX = Location.X;
            locationY = Location.Y;
            formHeight = Height;
            formWidth = Width;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Designer

        /// <summary>
        /// Disposes the designer components only on an explicit Dispose call, not from the
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: standard and custom fields in three-column tables inside group boxes,
        /// the type grid with adding and deleting rows turned off, and OK and Cancel at the bottom
        /// right. Both radio buttons sit directly on the form rather than in the group boxes, so
        /// they share one container and only one can be checked. Standard starts checked, and the
        /// standard textboxes start disabled. The Load and FormClosing handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            groupBoxStandartTypeNaming = new GroupBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            labelSuffix = new Label();
            standartNameTextbox = new TextBox();
            labelName = new Label();
            standartSufixTextbox = new TextBox();
            standartSeparatorTextbox = new TextBox();
            labelSeparator = new Label();
            groupBoxCustomTypeNaming = new GroupBox();
            customTableLayoutPanel = new TableLayoutPanel();
            labelSuffix1 = new Label();
            customSufixTextbox = new TextBox();
            labelName1 = new Label();
            customNameTextbox = new TextBox();
            labelSeparator1 = new Label();
            customSeparatorTextbox = new TextBox();
            dataGridView = new DataGridView();
            standartRadioButton = new RadioButton();
            customRadioButton = new RadioButton();
            buttonOK = new Button();
            labelFamily = new Label();
            labelFamilyTypes = new Label();
            familyLabelsTableLayoutPanel = new TableLayoutPanel();
            tableLayoutPanel1 = new TableLayoutPanel();
            buttonCancel = new Button();
            groupBoxStandartTypeNaming.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupBoxCustomTypeNaming.SuspendLayout();
            customTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)dataGridView).BeginInit();
            familyLabelsTableLayoutPanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();

            // groupBoxStandartTypeNaming
            groupBoxStandartTypeNaming.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBoxStandartTypeNaming.AutoSize = true;
            groupBoxStandartTypeNaming.Controls.Add(tableLayoutPanel2);
            groupBoxStandartTypeNaming.Location = new Point(32, 12);
            groupBoxStandartTypeNaming.Name = "groupBoxStandartTypeNaming";
            groupBoxStandartTypeNaming.Size = new Size(233, 82);
            groupBoxStandartTypeNaming.TabIndex = 0;
            groupBoxStandartTypeNaming.TabStop = false;
            groupBoxStandartTypeNaming.Text = "Standart type naming";

            // tableLayoutPanel2
            tableLayoutPanel2.AutoSize = true;
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.Controls.Add(labelSuffix, 2, 0);
            tableLayoutPanel2.Controls.Add(standartNameTextbox, 0, 1);
            tableLayoutPanel2.Controls.Add(labelName, 0, 0);
            tableLayoutPanel2.Controls.Add(standartSufixTextbox, 2, 1);
            tableLayoutPanel2.Controls.Add(standartSeparatorTextbox, 1, 1);
            tableLayoutPanel2.Controls.Add(labelSeparator, 1, 0);
            tableLayoutPanel2.Location = new Point(6, 19);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 2;
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.Size = new Size(214, 44);
            tableLayoutPanel2.TabIndex = 0;

            // labelSuffix
            labelSuffix.AutoSize = true;
            labelSuffix.Location = new Point(168, 0);
            labelSuffix.Name = "labelSuffix";
            labelSuffix.Size = new Size(30, 13);
            labelSuffix.TabIndex = 5;
            labelSuffix.Text = "Sufix";

            // standartNameTextbox
            standartNameTextbox.Enabled = false;
            standartNameTextbox.Location = new Point(3, 16);
            standartNameTextbox.Name = "standartNameTextbox";
            standartNameTextbox.Size = new Size(100, 20);
            standartNameTextbox.TabIndex = 0;

            // labelName
            labelName.AutoSize = true;
            labelName.Location = new Point(3, 0);
            labelName.Name = "labelName";
            labelName.Size = new Size(35, 13);
            labelName.TabIndex = 3;
            labelName.Text = "Name";
            labelName.Click += NameLabel_Click;

            // standartSufixTextbox
            standartSufixTextbox.Enabled = false;
            standartSufixTextbox.Location = new Point(168, 16);
            standartSufixTextbox.Name = "standartSufixTextbox";
            standartSufixTextbox.Size = new Size(39, 20);
            standartSufixTextbox.TabIndex = 2;

            // standartSeparatorTextbox
            standartSeparatorTextbox.Enabled = false;
            standartSeparatorTextbox.Location = new Point(109, 16);
            standartSeparatorTextbox.Name = "standartSeparatorTextbox";
            standartSeparatorTextbox.Size = new Size(39, 20);
            standartSeparatorTextbox.TabIndex = 1;

            // labelSeparator
            labelSeparator.AutoSize = true;
            labelSeparator.Location = new Point(109, 0);
            labelSeparator.Name = "labelSeparator";
            labelSeparator.Size = new Size(53, 13);
            labelSeparator.TabIndex = 4;
            labelSeparator.Text = "Separator";

            // groupBoxCustomTypeNaming
            groupBoxCustomTypeNaming.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBoxCustomTypeNaming.AutoSize = true;
            groupBoxCustomTypeNaming.Controls.Add(customTableLayoutPanel);
            groupBoxCustomTypeNaming.Location = new Point(32, 100);
            groupBoxCustomTypeNaming.Name = "groupBoxCustomTypeNaming";
            groupBoxCustomTypeNaming.Size = new Size(233, 82);
            groupBoxCustomTypeNaming.TabIndex = 1;
            groupBoxCustomTypeNaming.TabStop = false;
            groupBoxCustomTypeNaming.Text = "Custom type naming";

            // customTableLayoutPanel
            customTableLayoutPanel.AutoSize = true;
            customTableLayoutPanel.ColumnCount = 3;
            customTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            customTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            customTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            customTableLayoutPanel.Controls.Add(labelSuffix1, 2, 0);
            customTableLayoutPanel.Controls.Add(customSufixTextbox, 2, 1);
            customTableLayoutPanel.Controls.Add(labelName1, 0, 0);
            customTableLayoutPanel.Controls.Add(customNameTextbox, 0, 1);
            customTableLayoutPanel.Controls.Add(labelSeparator1, 1, 0);
            customTableLayoutPanel.Controls.Add(customSeparatorTextbox, 1, 1);
            customTableLayoutPanel.Location = new Point(6, 19);
            customTableLayoutPanel.Name = "customTableLayoutPanel";
            customTableLayoutPanel.RowCount = 2;
            customTableLayoutPanel.RowStyles.Add(new RowStyle());
            customTableLayoutPanel.RowStyles.Add(new RowStyle());
            customTableLayoutPanel.Size = new Size(214, 43);
            customTableLayoutPanel.TabIndex = 0;

            // labelSuffix1
            labelSuffix1.AutoSize = true;
            labelSuffix1.Location = new Point(168, 0);
            labelSuffix1.Name = "labelSuffix1";
            labelSuffix1.Size = new Size(30, 13);
            labelSuffix1.TabIndex = 11;
            labelSuffix1.Text = "Sufix";
            labelSuffix1.Click += label4_Click;

            // customSufixTextbox
            customSufixTextbox.Location = new Point(168, 16);
            customSufixTextbox.Name = "customSufixTextbox";
            customSufixTextbox.Size = new Size(39, 20);
            customSufixTextbox.TabIndex = 8;
            customSufixTextbox.TextChanged += customSufixTextbox_TextChanged;

            // labelName1
            labelName1.AutoSize = true;
            labelName1.Location = new Point(3, 0);
            labelName1.Name = "labelName1";
            labelName1.Size = new Size(35, 13);
            labelName1.TabIndex = 9;
            labelName1.Text = "Name";

            // customNameTextbox
            customNameTextbox.Location = new Point(3, 16);
            customNameTextbox.Name = "customNameTextbox";
            customNameTextbox.Size = new Size(100, 20);
            customNameTextbox.TabIndex = 6;
            customNameTextbox.TextChanged += customNameTextbox_TextChanged;

            // labelSeparator1
            labelSeparator1.AutoSize = true;
            labelSeparator1.Location = new Point(109, 0);
            labelSeparator1.Name = "labelSeparator1";
            labelSeparator1.Size = new Size(53, 13);
            labelSeparator1.TabIndex = 10;
            labelSeparator1.Text = "Separator";

            // customSeparatorTextbox
            customSeparatorTextbox.Location = new Point(109, 16);
            customSeparatorTextbox.Name = "customSeparatorTextbox";
            customSeparatorTextbox.Size = new Size(39, 20);
            customSeparatorTextbox.TabIndex = 7;
            customSeparatorTextbox.TextChanged += customSeparatorTextbox_TextChanged;

            // dataGridView
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Location = new Point(12, 224);
            dataGridView.Name = "dataGridView";
            dataGridView.Size = new Size(253, 180);
            dataGridView.TabIndex = 2;

            // standartRadioButton
            standartRadioButton.AutoSize = true;
            standartRadioButton.Checked = true;
            standartRadioButton.Location = new Point(12, 21);
            standartRadioButton.Name = "standartRadioButton";
            standartRadioButton.Size = new Size(14, 13);
            standartRadioButton.TabIndex = 3;
            standartRadioButton.TabStop = true;
            standartRadioButton.UseVisualStyleBackColor = true;
            standartRadioButton.CheckedChanged += standartRadioButton_CheckedChanged;

            // customRadioButton
            customRadioButton.AutoSize = true;
            customRadioButton.Location = new Point(12, 109);
            customRadioButton.Name = "customRadioButton";
            customRadioButton.Size = new Size(14, 13);
            customRadioButton.TabIndex = 4;
            customRadioButton.UseVisualStyleBackColor = true;
            customRadioButton.CheckedChanged += customRadioButton_CheckedChanged;

            // buttonOK
            buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOK.Location = new Point(3, 3);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 5;
            buttonOK.Text = "OK";
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += btnOK_Click;

            // labelFamily
            labelFamily.AutoSize = true;
            labelFamily.Location = new Point(3, 0);
            labelFamily.Name = "labelFamily";
            labelFamily.Size = new Size(42, 13);
            labelFamily.TabIndex = 6;
            labelFamily.Text = "Family: ";

            // labelFamilyTypes
            labelFamilyTypes.AutoSize = true;
            labelFamilyTypes.Location = new Point(3, 13);
            labelFamilyTypes.Name = "labelFamilyTypes";
            labelFamilyTypes.Size = new Size(68, 13);
            labelFamilyTypes.TabIndex = 7;
            labelFamilyTypes.Text = "FamilyTypes:";

            // familyLabelsTableLayoutPanel
            familyLabelsTableLayoutPanel.AutoSize = true;
            familyLabelsTableLayoutPanel.ColumnCount = 1;
            familyLabelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            familyLabelsTableLayoutPanel.Controls.Add(labelFamily, 0, 0);
            familyLabelsTableLayoutPanel.Controls.Add(labelFamilyTypes, 0, 1);
            familyLabelsTableLayoutPanel.Location = new Point(12, 188);
            familyLabelsTableLayoutPanel.Name = "familyLabelsTableLayoutPanel";
            familyLabelsTableLayoutPanel.RowCount = 2;
            familyLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
            familyLabelsTableLayoutPanel.RowStyles.Add(new RowStyle());
            familyLabelsTableLayoutPanel.Size = new Size(200, 31);
            familyLabelsTableLayoutPanel.TabIndex = 8;

            // tableLayoutPanel1
            tableLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(buttonCancel, 1, 0);
            tableLayoutPanel1.Controls.Add(buttonOK, 0, 0);
            tableLayoutPanel1.Location = new Point(103, 410);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(162, 29);
            tableLayoutPanel1.TabIndex = 9;

            // buttonCancel
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Location = new Point(84, 3);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 6;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;

            // NamingConfigurationForm
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(273, 446);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(familyLabelsTableLayoutPanel);
            Controls.Add(customRadioButton);
            Controls.Add(standartRadioButton);
            Controls.Add(dataGridView);
            Controls.Add(groupBoxCustomTypeNaming);
            Controls.Add(groupBoxStandartTypeNaming);
            Name = "NamingConfigurationForm";
            ShowIcon = false;
            Text = "Configuration";
            FormClosing += NamingConfigurationForm_FormClosing;
            Load += NewTypeNamingForm_Load;
            groupBoxStandartTypeNaming.ResumeLayout(false);
            groupBoxStandartTypeNaming.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            groupBoxCustomTypeNaming.ResumeLayout(false);
            groupBoxCustomTypeNaming.PerformLayout();
            customTableLayoutPanel.ResumeLayout(false);
            customTableLayoutPanel.PerformLayout();
            ((ISupportInitialize)dataGridView).EndInit();
            familyLabelsTableLayoutPanel.ResumeLayout(false);
            familyLabelsTableLayoutPanel.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
