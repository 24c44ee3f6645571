/*
 * Tests formula evaluation over element parameter values. CalculateValue takes the name and value
 * lists built by Form and evaluates one formula per wall. JITCalculator and
 * CommonForCalculateValue are tested on bare formula strings. CalculateValueWithFormulas is run as
 * a shown form against the Revit elements from Model, with its combo box and buttons reached
 * through private fields. Windows raised by failing formulas are caught with DialogCloser.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.CalculateValue;
using MilaTix.Tests.Support;
using MilaTix;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, CalculateValue: formulas evaluated per element.</summary>
    [Collection("020 settings folder")]
    public class ExtentionsCalculateValueTests
    {
        private static List<Wall> Walls()
        {
            var doc = new Document();
            var walls = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            // The lengths 2, 3.5 and -4 come with marks W1 to W3; the negative length makes abs
            // and a doubled minus show up in the results.
            return new[] { (2.0, "W1"), (3.5, "W2"), (-4.0, "W3") }.Select(v =>
            {
                var w = doc.AddElement(new Wall { Category = walls });
                w.AddParameter("Length", StorageType.Double, v.Item1);
                w.AddParameter("Mark", StorageType.String, v.Item2);
                return w;
            }).ToList();
        }

        private static CalculateValue Form(List<Wall> walls, StorageType type)
        {
            // These are the names a formula may use; the value lists below must follow the same
            // order, with one entry per wall.
            var items = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("Length", "Length"), new KeyValuePair<string, object>("Mark", "Mark") };
            var values = new List<List<object>>
            {
                walls.Select(w => (object)w.LookupParameter("Length").AsDouble()).ToList(),
                walls.Select(w => (object)w.LookupParameter("Mark").AsString()).ToList(),
            };
            // The storage type selects numeric or text evaluation.
            return new CalculateValue(items, values, type);
        }

        [Fact]
        public void CalculateValue_EvaluatesTheTypedFormulaForEachWall()
        {
            var walls = Walls();
            using (var form = Form(walls, StorageType.Double))
            {
                // Length 2 gives 4 - 2 + 1 = 3, 3.5 gives 7 - 3.5 + 1 = 4.5, and -4 gives -8 - 4 +
                // 1 = -11.
                form.TextBoxParametersCalculateFormula.Text = "Length*2 - abs(Length) + 1";
                form.Calculate();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new object[] { 3.0, 4.5, -11.0 }, form.SelectedCalculatedValues.ToArray());
            }
            using (var form = Form(walls, StorageType.String))
            {
                // Text mode joins the values, so W3 and -4 give W3--4, and whole numbers print
                // without a trailing .0.
                form.TextBoxParametersCalculateFormula.Text = "Mark + \"-\" + Length";
                form.Calculate();
                Assert.Equal(new object[] { "W1-2", "W2-3.5", "W3--4" }, form.SelectedCalculatedValues.ToArray());
            }
            // a quote in a text value stays inside its text
            walls[0].AddParameter("Mark", StorageType.String, "5' 6\"");
            using (var form = Form(walls, StorageType.String))
            {
                form.TextBoxParametersCalculateFormula.Text = "Mark + \"-\" + Length";
                // Any window Calculate raises is caught here; the result must still keep the text
                // with its quotes intact.
                using (DialogCloser.Start())
                    form.Calculate();
                Assert.Equal(new object[] { "5' 6\"-2", "W2-3.5", "W3--4" }, form.SelectedCalculatedValues.ToArray());
            }
        }

        [Fact]
        public void CalculateValue_AnEmptyFormulaDoesNothing_AndAnUnknownNameIsReported()
        {
            var walls = Walls();
            using (var form = Form(walls, StorageType.Double))
            {
                // An empty formula leaves the values null.
                form.TextBoxParametersCalculateFormula.Text = "";
                form.Calculate();
                Assert.Null(form.SelectedCalculatedValues);
                // Height is not among the form's names, so the formula fails, a window is raised,
                // and DialogResult stays non-OK.
                form.TextBoxParametersCalculateFormula.Text = "Height";
                using (var closer = DialogCloser.Start())
                    form.Calculate();
                Assert.Null(form.SelectedCalculatedValues);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
            // a formula that fails on the second wall leaves no result of the first wall for the next run
            walls[0].AddParameter("Mark", StorageType.String, "7");
            // W1's Mark becomes 7, so Mark*2 works on the first wall and fails on W2.
            using (var form = Form(walls, StorageType.Double))
            {
                form.TextBoxParametersCalculateFormula.Text = "Mark*2";
                using (DialogCloser.Start())
                    form.Calculate();
                // After the failed run, a constant formula must give exactly three values, with
                // nothing carried over from that run.
                form.TextBoxParametersCalculateFormula.Text = "5";
                form.Calculate();
                Assert.Equal(3, form.SelectedCalculatedValues.Count);
            }
        }

        [Fact]
        public void JITCalculator_FollowsPrecedence_AndRefusesBrokenFormulas()
        {
            // With ShowMessages off, no closer is used; a refused formula shows only as a false
            // return.
            var calc = new JITCalculator { ShowMessages = false };
            object r = null;
            // (1+2)*3 = 9, 4/2 = 2 and 2.0^3 = 8, so 9 - 2 + 8 = 15; ^ is power and binds tighter
            // than + and -.
            Assert.True(calc.CompileFormula("(1+2)*3 - 4/2 + 2.0^3", ref r));
            Assert.Equal(15.0, r);
            // 2^3^2 is 512 = 2^9, so ^ groups from the right; round(2.5) gives 3, not 2; sin(90)
            // gives 1, so angles are in degrees.
            Assert.True(calc.CompileFormula("2^3^2 + sqrt(16) + round(2.5) + sin(90)", ref r));
            Assert.Equal(512.0 + 4 + 3 + 1, (double)r, 9);
            // String methods can be called, and a number appended to text gives text.
            Assert.True(calc.CompileFormula("\"ab\".ToUpper() + 1", ref r));
            Assert.Equal("AB1", r);
            // A dangling operator and text multiplied by a number are both refused.
            Assert.False(calc.CompileFormula("2 *", ref r));
            Assert.False(calc.CompileFormula("\"a\" * 2", ref r));
            var f = "A-(B)"; string split = null;
            // Signs and parentheses become their own backslash-separated pieces: A-(B) gives A, -,
            // empty, (, B, ), empty.
            CommonForCalculateValue.AddDoubleSlashesForMathSigns(ref f, ref split);
            Assert.Equal(new[] { "A", "-", "", "(", "B", ")", "" }, split.Split('\\'));
            var twice = "5--2+-1";
            // "--" becomes "+" and "+-" becomes "-", so 5--2+-1 turns into 5+2-1.
            CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref twice);
            Assert.Equal("5+2-1", twice);
        }
    
        /// <summary>
        /// Builds three walls with lengths 1, 2 and 0.5 and a door that has only Offset; the
        /// parameter infos are taken from the first wall.
        /// </summary>
        private static (Document doc, List<Element> elements, Dictionary<string, ElementExtentions.ParameterInfo> parameters) Model()
        {
            var doc = new Document();
            var wallsCategory = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Walls);
            var elements = new List<Element>();
            foreach (var (length, mark) in new[] { (1.0, "A"), (2.0, "B"), (0.5, "C") })
            {
                var w = doc.AddElement(new Wall { Category = wallsCategory, Name = "Wall " + mark });
                // Length is typed as a length; the results below show formulas reading it in
                // millimetres and the values being returned in feet.
                w.AddParameter("Length", StorageType.Double, length).Definition.DataType = SpecTypeId.Length;
                w.AddParameter("Offset", StorageType.Double, 0.0).Definition.DataType = SpecTypeId.Length;
                w.AddParameter("Mark", StorageType.String, mark);
                w.AddParameter("Comments", StorageType.String, "ext");
                elements.Add(w);
            }
            var door = doc.AddElement(new FamilyInstance { Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Doors), Name = "Door" });
            door.AddParameter("Offset", StorageType.Double, 0.0).Definition.DataType = SpecTypeId.Length;
            elements.Add(door);
            var parameters = new[] { "Length", "Offset", "Mark", "Comments" }.ToDictionary(n => n, n => new ElementExtentions.ParameterInfo(elements[0].LookupParameter(n)));
            return (doc, elements, parameters);
        }

        [Fact]
        public void CalculateValueWithFormulas_ANumericFormulaGivesEachWallItsValue_AndGoesIntoTheHistory()
        {
            var (doc, elements, parameters) = Model();
            // A temp file serves as PathForFormulaCheckFamily; the next test shows numeric
            // formulas refused when it is not set.
            var checkFamily = Path.GetTempFileName();
            ParameterFormulas history = null;
            // Every window the closer sees is recorded in Seen, which must later include the
            // message about the door.
            using (var closer = DialogCloser.Start(f => f is CalculateValueWithFormulas))
            using (var form = new CalculateValueWithFormulas(doc, parameters, elements, parameters["Offset"], null) { PathForFormulaCheckFamily = checkFamily })
            {
                // The form is shown modeless and events are pumped once, so its controls exist
                // before they are driven.
                form.Show(); Application.DoEvents();
                Priv.Get<ComboBox>(form, "comboBoxParametersCalculateFormula").Text = "Length * 2 + 100";
                Priv.Get<Button>(form, "buttonCalculateFormula").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // Only the three walls come out, because the door has no Length.
                Assert.Equal(elements.Take(3), form.ElementsAfterCalculation);
                var mm = form.SelectedCalculatedValues.Select(v => (double)v * 304.8).ToArray();
                // 1 ft is 304.8 mm, and 304.8 * 2 + 100 = 709.6; 2 ft gives 1319.2 and 0.5 ft
                // gives 404.8. Results are turned back into mm here to compare.
                Assert.Equal(new[] { 709.6, 1319.2, 404.8 }, mm.Select(v => System.Math.Round(v, 6)));
                Assert.Contains(closer.Seen, s => s.Contains("messageParameterForElementNotFound"));   // the door has no Length
                // The history outlives the form and is handed to the next one.
                history = form.FormulasForParameter;
            }
            Assert.Equal("Length * 2 + 100", history.CurrentFormula.formulaTXT);

            // Passing the history back offers the earlier formula again in the combo list.
            using (var form = new CalculateValueWithFormulas(doc, parameters, elements, parameters["Offset"], history) { PathForFormulaCheckFamily = checkFamily })
            {
                form.Show(); Application.DoEvents();
                var combo = Priv.Get<ComboBox>(form, "comboBoxParametersCalculateFormula");
                Assert.Contains("Length * 2 + 100", combo.Items.Cast<string>());
                combo.Text = "Length * 2 + 100";
                // Removing the only formula empties the history and flags the formulas as changed.
                Priv.Get<Button>(form, "buttonRemove").PerformClick();
                Assert.True(form.UpdateFormulas);
                Assert.Empty(history.AllFormulas);
            }
        }

        [Fact]
        public void CalculateValueWithFormulas_TextFormulasJoinValues_ATypedNumberIsTakenForAll_AndNumbersNeedTheCheckFamily()
        {
            var (doc, elements, parameters) = Model();
            var walls = elements.Take(3).ToList();
            // No check family is set here, and text formulas still work without one.
            using (var form = new CalculateValueWithFormulas(doc, parameters, walls, parameters["Mark"], null))
            {
                form.Show(); Application.DoEvents();
                Priv.Get<ComboBox>(form, "comboBoxParametersCalculateFormula").Text = "Mark + \"-\" + Comments";
                Priv.Get<Button>(form, "buttonCalculateFormula").PerformClick();
                Assert.Equal(new object[] { "A-ext", "B-ext", "C-ext" }, form.SelectedCalculatedValues.ToArray());
            }
            using (var form = new CalculateValueWithFormulas(doc, parameters, walls, parameters["Offset"], null))
            {
                form.Show(); Application.DoEvents();
                var combo = Priv.Get<ComboBox>(form, "comboBoxParametersCalculateFormula");
                // A whitespace-only formula counts as empty and gives no values.
                combo.Text = "   ";
                Priv.Get<Button>(form, "buttonCalculateFormula").PerformClick();
                Assert.Null(form.SelectedCalculatedValues);
                using (var closer = DialogCloser.Start(f => f is CalculateValueWithFormulas))
                {
                    // Without the check family, a numeric formula is refused with a message, so
                    // Seen holds at least the form and that message.
                    combo.Text = "Length + 1";
                    Priv.Get<Button>(form, "buttonCalculateFormula").PerformClick();
                    Assert.True(closer.Seen.Count >= 2);   // the form and the message (and the progress window, when caught open)
                }
                Assert.Null(form.SelectedCalculatedValues);
                // A plain number is taken for every wall even without the check family; 304.8 mm
                // is stored as 1 ft each.
                combo.Text = "304.8";
                Priv.Get<Button>(form, "buttonCalculateFormula").PerformClick();
                Assert.Equal(new object[] { 1.0, 1.0, 1.0 }, form.SelectedCalculatedValues.Select(v => System.Math.Round((double)v, 9)).Cast<object>().ToArray());
            }
        }
    }
}
