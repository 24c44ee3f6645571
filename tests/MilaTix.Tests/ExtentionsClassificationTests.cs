/*
 * Checks TreeSearch, a control with two combo boxes: one picks a kind of entry from Categories,
 * and the other offers the names that DefinitionNodes holds for that kind. The control is hosted
 * on a shown form so it is live, InitializeControl is called again after each change of
 * Categories, and both combo boxes are read through private fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MilaTix.Revit.Extentions.UniformatClasificationReader;
using MilaTix.Revit.Extentions.UniformatClasificationReader.Controls;
using MilaTix.Tests.Support;
using Xunit;

namespace MilaTix.Tests
{
    /// <summary>Part 020, UniformatClasificationReader: classification pickers.</summary>
    [Collection("020 settings folder")]
    public class ExtentionsClassificationTests
    {
        [Fact]
        public void TreeSearch_OffersTheNamesOfTheChosenKindOfEntry()
        {
            using (var form = new Form())
            {
                // There are two kinds, each mapped to its own list of names.
                var search = new TreeSearch
                {
                    Categories = new Dictionary<string, Definition> { { "Class", Definition.CLASS }, { "Synonym", Definition.SYNONIM } },
                    DefinitionNodes = new Dictionary<Definition, List<string>>
                    {
                        { Definition.CLASS, new List<string> { "Office", "Kitchen" } },
                        { Definition.SYNONIM, new List<string> { "Workroom" } },
                    },
                };
                form.Controls.Add(search);
                form.Show(); Application.DoEvents();
                // After initialising, the first kind is chosen, so the Class names are offered
                // first.
                search.InitializeControl();
                var names = Priv.Get<ComboBox>(search, "comboBoxSearch");
                Assert.Equal(new[] { "Office", "Kitchen" }, names.Items.Cast<string>());
                var kinds = Priv.Get<ComboBox>(search, "comboBoxCategory");
                // Changing the kind refills the names with the Synonym entries straight away.
                kinds.SelectedIndex = 1;
                Assert.Equal(new[] { "Workroom" }, names.Items.Cast<string>());

                // Reinitialising with a single kind resets the choice to Class and its names.
                search.Categories = new Dictionary<string, Definition> { { "Class", Definition.CLASS } };
                search.InitializeControl();
                Assert.Equal(new[] { "Class" }, kinds.Items.Cast<string>());
                Assert.Equal(new[] { "Office", "Kitchen" }, names.Items.Cast<string>());
                // With no kinds at all, the kind box is left empty.
                search.Categories = new Dictionary<string, Definition>();
                search.InitializeControl();
                Assert.Empty(kinds.Items);
            }
        }
    }
}
