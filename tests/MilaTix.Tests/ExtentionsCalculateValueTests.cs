using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.CalculateValue;
using MilaTix.Tests.Support;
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
            var items = new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("Length", "Length"), new KeyValuePair<string, object>("Mark", "Mark") };
            var values = new List<List<object>>
            {
                walls.Select(w => (object)w.LookupParameter("Length").AsDouble()).ToList(),
                walls.Select(w => (object)w.LookupParameter("Mark").AsString()).ToList(),
            };
            return new CalculateValue(items, values, type);
        }

        [Fact]
        public void CalculateValue_EvaluatesTheTypedFormulaForEachWall()
        {
            var walls = Walls();
            using (var form = Form(walls, StorageType.Double))
            {
                form.TextBoxParametersCalculateFormula.Text = "Length*2 - Math.Abs(Length) + 1";
                form.Calculate();
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new object[] { 3.0, 4.5, -11.0 }, form.SelectedCalculatedValues.ToArray());
            }
            using (var form = Form(walls, StorageType.String))
            {
                form.TextBoxParametersCalculateFormula.Text = "Mark + \"-\" + Length";
                form.Calculate();
                Assert.Equal(new object[] { "W1-2", "W2-3.5", "W3--4" }, form.SelectedCalculatedValues.ToArray());
            }
        }

        [Fact]
        public void CalculateValue_AnEmptyFormulaDoesNothing_AndAnUnknownNameIsReported()
        {
            var walls = Walls();
            using (var form = Form(walls, StorageType.Double))
            {
                form.TextBoxParametersCalculateFormula.Text = "";
                form.Calculate();
                Assert.Null(form.SelectedCalculatedValues);
                form.TextBoxParametersCalculateFormula.Text = "Height";
                using (var closer = DialogCloser.Start())
                    form.Calculate();
                Assert.Null(form.SelectedCalculatedValues);
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
            }
        }

        [Fact]
        public void JITCalculator_FollowsPrecedence_AndRefusesBrokenFormulas()
        {
            var calc = new JITCalculator();
            object r = null;
            Assert.True(calc.CompileFormula("(1+2)*3 - 4/2 + Math.Pow(2.0, 3)", ref r));
            Assert.Equal(15.0, r);
            Assert.True(calc.CompileFormula("\"ab\".ToUpper() + 1", ref r));
            Assert.Equal("AB1", r);
            Assert.False(calc.CompileFormula("2 *", ref r));
            Assert.False(calc.CompileFormula("\"a\" * 2", ref r));
            var f = "A-(B)"; string split = null;
            CommonForCalculateValue.AddDoubleSlashesForMathSigns(ref f, ref split);
            Assert.Equal(new[] { "A", "-", "", "(", "B", ")", "" }, split.Split('\\'));
            var twice = "5--2+-1";
            CommonForCalculateValue.ReplaceRepeatedSignsInFormula(ref twice);
            Assert.Equal("5+2-1", twice);
        }
    }
}
