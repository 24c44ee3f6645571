/*
 * A modal WPF dialog for editing offset split settings. The parameterized constructor stores the
 * document wrapper, the settings object and a maximum width, then makes the window its own
 * DataContext so XAML bindings read these properties. OK saves the settings and closes with a true
 * dialog result, while Cancel closes with false and saves nothing.
 */
using System.Windows;
using System.Windows.Controls;

using Ac.Mui;
using MilaTix.ElementExtentions;
using MilaTix.SplitExtentions.Persistance;
using MilaTix.SplitExtentions.View.Templates;
using MilaTix.Wpf.Preload;
using Autodesk.Revit.DB;

using ValidationResult = System.Windows.Controls.ValidationResult;

namespace MilaTix.SplitExtentions.View.ProfileSplitSettings {
    public partial class OffsetWindow : Window {

        /// <summary>
        /// Wrapper around this window, 
        /// so we can implement the Owner window property.
        /// </summary>
        public DocumentContainer DocHolder { get; set; }
        public OffsetSplitSettings OffsetS { get; set; }

        /// <summary>
        /// Holds -1 until the parameterized constructor overwrites it with the caller's width.
        /// </summary>
        public double MaxOffsetWidth { get; set; } = -1;

        public OffsetWindow() {
            // Runs before InitializeComponent, so whatever it loads is in place when the XAML is
            // parsed.
            Preloader.Load();
            InitializeComponent();
        }

        public OffsetWindow(DocumentContainer docH, OffsetSplitSettings splitSettings, double maxWidth) : this() {
            DocHolder = docH;
            OffsetS = splitSettings;
            MaxOffsetWidth = maxWidth;
            // Assigned after the properties are filled, so the first binding pass sees the
            // supplied values.
            this.DataContext = this;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            OffsetS.Save();
            this.DialogResult = true;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
            Close();
        }
    }
}
