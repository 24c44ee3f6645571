/*
 * A dialog that creates or modifies split settings. The constructor relabels the save button in
 * modify mode and stores the document wrapper and settings. It enables the split-by panels, hides
 * the intersection option and loads any saved notes paragraph into the rich text box. It then
 * binds the window to itself. Save copies the box's plain text back onto the settings, persists
 * them only when creating, and closes with a true dialog result.
 */
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using Ac.Mui;
using Localization = Ac.Mui.Localization;

using MilaTix.ElementExtentions;
using Autodesk.Revit.DB.Mechanical;
using MilaTix.Wpf.Preload;
using MilaTix.Utilities.AppDomainUtils;

namespace MilaTix.SplitExtentions.View {
    /// <summary>
    /// Interaction logic for SplitSettingWindow.xaml
    /// </summary>
    public partial class SplitSettingWindow : Window {

        #region Properties

        /// <summary>
        /// Wrapper around this window, 
        /// so we can implement the Owner window property.
        /// </summary>
        public DocumentContainer DocHolder { get; set; }
        public SplitSettings SplitS { get; set; }
        public ProfileSplitSettings.PanelWindowVisibility VisibilitySettings {
            get { return _visibilitySettings; }
            set { _visibilitySettings = value; }
        }
        private ProfileSplitSettings.PanelWindowVisibility _visibilitySettings = new 
            ProfileSplitSettings.PanelWindowVisibility();
        /// <summary>
        /// False means new profile will be created.
        /// </summary>
        public bool ModifyMode { get; set; }

        #endregion


        #region Constructors

        public SplitSettingWindow() {
            Preloader.Load();
            var loader = new ConfigAppDomain();
            
            InitializeComponent();
        }

        public SplitSettingWindow(DocumentContainer docH, SplitSettings splitSettings, bool modifyMode = false) : this() {
            ModifyMode = modifyMode;
            if (modifyMode) {
                // In modify mode the save button shows the localized modify label instead of its
                // XAML text.
                this.buttonSave.Content = Localization.GetString("buttonModify");
            }

            DocHolder = docH;
            SplitS = splitSettings;
            // Visibility flags are set before DataContext is assigned, so bindings first read the
            // final values.
            SetVisibilitySettings();
            PopulateRichTextBoxNotes(SplitS.Notes);
            this.DataContext = this;
        }

        #endregion

        /// <summary>
        /// Turns on every split-by option (elements, window, door, generic, system) but keeps the
        /// intersection option hidden.
        /// </summary>
        private void SetVisibilitySettings() {
            VisibilitySettings.SplitByElementsVisible = true;
            VisibilitySettings.SplitByWindowVisible = true;
            VisibilitySettings.SplitByDoorVisible = true;
            VisibilitySettings.SplitByGenericVisible = true;
            VisibilitySettings.SplitBySystemVisible = true;
            VisibilitySettings.WhenSplitIntersectsElementVisible = false;
        }

        #region Methods

        /// <summary>
        /// A null paragraph leaves the box with its XAML content; otherwise existing blocks are
        /// cleared so the notes appear exactly once.
        /// </summary>
        private void PopulateRichTextBoxNotes(Paragraph notes) {
            if (notes != null) {
                this.richTextBoxNotes.Document.Blocks.Clear();
                this.richTextBoxNotes.Document.Blocks.Add(SplitS.Notes);
            }
        }

        #endregion

        #region Event handlers

        private void buttonSave_Click(object sender, RoutedEventArgs e) {
            // The range spans the whole document, whose text ends with a paragraph break, so
            // "abc\r\n" is trimmed to "abc".
            SplitS.NotesText = new TextRange(richTextBoxNotes.Document.ContentStart, richTextBoxNotes.Document.ContentEnd).Text.TrimEnd('\r', '\n');
            // When modifying, nothing is persisted here; the edited notes stay on the settings
            // object and the true dialog result reports success.
            if (!ModifyMode) {
                SplitS.Save();
            }
            this.DialogResult = true;
            this.Close();

        }

        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return false, the same as a
        /// cancel.
        /// </summary>
        private void buttonClose_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e) {
        }
        #endregion

    }
}
