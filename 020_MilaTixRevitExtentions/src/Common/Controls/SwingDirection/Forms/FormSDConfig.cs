/*
 * Shows the category, parameter and element count that doors' swing direction is written for, and
 * edits three values of the SDConfig it is given: the inversed flag and the left and right marks.
 * The config is held as the same object the caller passed and is changed only in OK_Button_Click,
 * so Cancel leaves it as it was. Captions are set in the constructor and values on Load; saved
 * form settings are loaded on Load unless the form is placed by the mouse, and are saved whenever
 * it closes.
 */
using MilaTix.Revit.Extentions.Common.Controls.SwingDirection.Config;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MilaTix.Revit.Extentions.Common.Controls.SwingDirection.Forms
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FormSDConfig : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read on Load, so it must be set before the form is shown; when true the form is placed
        /// at the mouse and saved settings are not loaded, though they are still saved on close.
        /// </summary>
        public bool SetFormLocationByMouse = false;
        private SDConfig config;
        private int elementCount;
        private bool hideSwingDirectionStandard;
        /// <summary>
        /// When true the elements label shows a caption for all elements; when false it shows
        /// elementCount.
        /// </summary>
        private bool globalMode = true;
        private IContainer components;
        internal TableLayoutPanel TableLayoutPanel1;
        internal Button buttonOK;
        internal Button buttonCancel;
        internal Label Label1;
        internal Button Button7;
        internal Button Button8;
        internal Button Button9;
        internal Button Button10;
        internal Label Label8;
        internal TableLayoutPanel TableLayoutPanel2;
        internal GroupBox GroupBoxSelection;
        internal TableLayoutPanel TableLayoutPanel4;
        internal Label LabelCategory;
        internal Label LabelElements;
        internal Label LabelParameter;
        internal Label LabelSelectedCategory;
        internal Label LabelSelectedParameter;
        internal Label LabelSelectedElements;
        internal GroupBox GroupBoxConfiguration;
        internal TableLayoutPanel TableLayoutPanel6;
        internal TableLayoutPanel TableLayoutPanelSwingDirectionStandard;
        internal TextBox TextBoxMarkLeft;
        internal TextBox TextBoxMarkRight;
        internal Label LabelMarkRight;
        internal Label LabelMarkLeft;
        internal TableLayoutPanel TableLayoutPanel7;
        internal RadioButton RadioButtonSwingDirectionStandard;
        internal RadioButton RadioButtonSwingDirectionInversed;
        internal Label LabelSwingDirectionStandards;
        internal PictureBox PictureBox2;
        internal TableLayoutPanel TableLayoutPanel5;

        /// <summary>
        /// The ref parameter is not reassigned, so edits reach the caller through the shared
        /// SDConfig object. hideSwingDirectionStandard hides the standard and inversed choice.
        /// </summary>
        public FormSDConfig(ref SDConfig config, bool globalMode, int elementCount, bool hideSwingDirectionStandard)
        {

            // This call is required by the designer.
            this.InitializeComponent();

            // Add any initialization after the InitializeComponent() call.
            this.config = config;
            this.globalMode = globalMode;
            this.elementCount = elementCount;
            this.hideSwingDirectionStandard = hideSwingDirectionStandard;

            // Runs after InitializeComponent, so these captions replace the designer's texts.
            this.SetMultiLanguage();
        }

        private void FormSDConfig_Load(object sender, EventArgs e)
        {
            this.LabelSelectedCategory.Text = this.config.CategoryName;
            this.LabelSelectedParameter.Text = this.config.ParameterName;
            // elementCount is shown only outside global mode.
            this.LabelSelectedElements.Text = this.globalMode ? Ac.Mui.Localization.GetString("FormSDConfig_LabelSelectedElements_All") : this.elementCount.ToString();

            // Both radio buttons are set from the one flag, so exactly one of them is ticked.
            this.RadioButtonSwingDirectionStandard.Checked = !this.config.InversedSwingDirection;
            this.RadioButtonSwingDirectionInversed.Checked = this.config.InversedSwingDirection;
            // Hiding the panel leaves its radio buttons set, so OK writes the flag back as it was
            // loaded.
            this.TableLayoutPanelSwingDirectionStandard.Visible = !this.hideSwingDirectionStandard;

            this.TextBoxMarkLeft.Text = this.config.MarkLeft;
            this.TextBoxMarkRight.Text = this.config.MarkRight;

            // Either placement path runs after the values are filled in.
            if (this.SetFormLocationByMouse)
            {
                MyGUI.SetFormLocationByMouse(this);
            }
            else
            {
                MilaTix.Revit.Extentions.Common.FormSettings.FormSettingsManagerSetSwingDirection.LoadFormData(this);
            }
        }

        /// <summary>
        /// Runs on every close, OK or Cancel, so the form's settings are saved either way.
        /// </summary>
        private void FormSortAndMark_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            MilaTix.Revit.Extentions.Common.FormSettings.FormSettingsManagerSetSwingDirection.SaveFormData(this);
        }

        private void OK_Button_Click(object sender, EventArgs e)
        {
            // Only these three values are written back; the category and parameter names are shown
            // but never edited.
            this.config.InversedSwingDirection = this.RadioButtonSwingDirectionInversed.Checked;
            this.config.MarkLeft = this.TextBoxMarkLeft.Text;
            this.config.MarkRight = this.TextBoxMarkRight.Text;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            // Closes without touching the config.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void SetMultiLanguage()
        {
            // The title set in the designer is the fallback when the key has no text.
            this.Text = Ac.Mui.Localization.GetString("FormSDConfig", this.Text);

            this.GroupBoxConfiguration.Text = Ac.Mui.Localization.GetString("FormSDConfig_GroupConfiguration");
            this.GroupBoxSelection.Text = Ac.Mui.Localization.GetString("FormSDConfig_GroupSelection");

            this.LabelCategory.Text = Ac.Mui.Localization.GetString("FormSDConfig_LabelCategory");
            this.LabelParameter.Text = Ac.Mui.Localization.GetString("FormSDConfig_LabelParameter");
            this.LabelElements.Text = Ac.Mui.Localization.GetString("FormSDConfig_LabelElements");

            this.LabelMarkLeft.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkLeft");
            this.LabelMarkRight.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkRight");

            // The inversed button is captioned with the left-mark text and the standard button
            // with the right-mark text.
            this.RadioButtonSwingDirectionInversed.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkLeft");
            this.RadioButtonSwingDirectionStandard.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkRight");
            this.LabelSwingDirectionStandards.Text = Ac.Mui.Localization.GetString("FormSDConfig_LabelSwingDirectionStandards");

            this.LabelMarkLeft.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkLeft");
            this.LabelMarkRight.Text = Ac.Mui.Localization.GetString("SwingDirection_MarkRight");

            this.buttonOK.Text = Ac.Mui.Localization.GetString("buttonOK");
            this.buttonCancel.Text = Ac.Mui.Localization.GetString("buttonCancel");
        }
    }
}
