using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions
{
    /// <summary>
    /// The bid data control's "schedulable fields" check box: while it is checked the grid marks the columns a schedule
    /// of the categories can't show. The fields are read from a schedule definition of the first category.
    /// </summary>
    public class SchedulableFieldColorController
    {
        private readonly Action<bool> _onCheckedChanged;
        /// <summary>Shared by every control, as the check box's state is.</summary>
        public static bool _isChecked;
        public CheckBox CheckBoxSchedulableFields;

        public SchedulableFieldColorController(Action<bool> onCheckedChanged)
        {
            _onCheckedChanged = onCheckedChanged;
        }

        public List<SchedulableField> SchedulableFields { get; private set; }

        /// <summary>Puts the check box on the panel (once) and reads the schedulable fields of the categories' first one.</summary>
        public void RefreshControlsBidData(Control panel, Document document, List<Category> categories)
        {
            RefreshControls(panel);
            SchedulableFields = null;
            var category = categories?.FirstOrDefault();
            if (document == null || category == null) return;
            using (var t = new SubTransactionOrTransaction(document))
            {
                var schedule = ViewSchedule.CreateSchedule(document, category.Id);
                SchedulableFields = schedule.Definition.GetSchedulableFields().ToList();
            }
        }

        /// <summary>Puts the check box on the panel (once).</summary>
        public void RefreshControls(Control panel)
        {
            if (CheckBoxSchedulableFields == null)
            {
                CheckBoxSchedulableFields = new CheckBox { Name = "checkBoxSchedulableFields", AutoSize = true, Text = Ac.Mui.Localization.GetString("checkBoxSchedulableFields"), Checked = _isChecked };
                CheckBoxSchedulableFields.CheckedChanged += OnCheckChanged;
                panel.Controls.Add(CheckBoxSchedulableFields);
            }
        }

        /// <summary>Takes the check box's state (the kept one when there is no check box) and passes it on.</summary>
        public void OnCheckChanged(object sender, EventArgs e)
        {
            if (CheckBoxSchedulableFields != null)
                _isChecked = CheckBoxSchedulableFields.Checked;
            _onCheckedChanged?.Invoke(_isChecked);
        }

        /// <summary>The room the check box takes in its row; 0 without one.</summary>
        public int GetWidth()
        {
            return CheckBoxSchedulableFields == null ? 0 : CheckBoxSchedulableFields.PreferredSize.Width + CheckBoxSchedulableFields.Margin.Horizontal;
        }

        /// <summary>A throw-away change of the model: everything done in it is rolled back.</summary>
        private class SubTransactionOrTransaction : IDisposable
        {
            private readonly SubTransaction _subTransaction;
            private readonly Transaction _transaction;

            public SubTransactionOrTransaction(Document document)
            {
                if (document.IsModifiable)
                {
                    _subTransaction = new SubTransaction(document);
                    _subTransaction.Start();
                }
                else
                {
                    _transaction = new Transaction(document, "Schedulable fields");
                    _transaction.Start();
                }
            }

            public void Dispose()
            {
                _subTransaction?.RollBack();
                _transaction?.RollBack();
            }
        }
    }
}
