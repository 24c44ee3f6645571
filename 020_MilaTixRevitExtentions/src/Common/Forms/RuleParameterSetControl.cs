/*
 * Shows a RuleParameterSet as a grid of caption and value rows, with an optional group image on
 * the left and an optional element-type preview on the right. Init binds the grid to a DataTable
 * built from the set, then sizes the columns and the images. SetData must run after Init, because
 * it matches grid rows to RuleParameters by index and swaps value cells for checkbox or
 * data-source cells. Edits are committed at once, and selection or value changes redraw the
 * preview from the current row's ElementType. GetRuleParameterSet writes the grid values back into
 * the set, converting unit values to API units, and returns null if that fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using MilaTix.Revit.Extentions.Common.Serializations;
using MilaTix.Revit.Extentions.Common.Serializations.RuleParameters;
using Ac.Mui;
using MilaTix.Revit.Extentions.Common.Controls;
using MilaTix.Utilities;
using MilaTix.Revit.UnitUtilities;
using MilaTix.Revit.Extentions.Properties;


namespace MilaTix.Revit.Extentions.Common.Forms
{
	public partial class RuleParameterSetControl : UserControl
	{
		/// <summary>
		/// Forwarded only after SetData has set _isLoaded, so validation raised while the grid is
		/// first filled does not reach the host.
		/// </summary>
		public DataGridViewCellValidatingEventHandler ExternalCellValidating;

		/// <summary>
		/// When set, this replaces the built-in image picker; the visualization handler has no
		/// built-in behaviour.
		/// </summary>
		public EventHandler ExternalGroupImageDoubleClick;
		public EventHandler ExternalVisualizationDoubleClick;

		/// <summary>
		/// _showText is passed on to FormShowImages when the group image is double-clicked.
		/// </summary>
		public RuleParameterSet _parameterSet;
		public bool _showText;

		/// <summary>
		/// Set only at the end of SetData and never cleared in this class.
		/// </summary>
		protected bool _isLoaded = false;

		/// <summary>
		/// Init reads the columns Name, RuleParameter, Caption and Value by name, so the table from
		/// ToDataTable must contain all four or Init throws.
		/// </summary>
		DataTable _data;

		public RuleParameterSetControl()
		{
			InitializeComponent();

		}

		/// <summary>
		/// inits the user control
		/// </summary>
		/// <param name="parameterSet"></param>
		public void Init(RuleParameterSet parameterSet)
		{
			this._parameterSet = parameterSet;
			this.groupBoxData.Text = parameterSet.Caption;

			_data = _parameterSet.ToDataTable(null);

			// Clearing the source first makes the grid rebuild its columns when Init is called
			// again with a new table.
			this.dataGrid.DataSource = null;
			this.dataGrid.DataSource = _data;

			this.dataGrid.Columns["Name"].Visible = false;
			this.dataGrid.Columns["Name"].ReadOnly = true;

			this.dataGrid.Columns["RuleParameter"].Visible = false;
			this.dataGrid.Columns["RuleParameter"].ReadOnly = true;

			this.dataGrid.Columns["Caption"].ReadOnly = true;
			this.dataGrid.Columns["Value"].ReadOnly = false;

			this.dataGrid.ColumnHeadersVisible = false;
			this.dataGrid.RowHeadersVisible = false;

			// A width of 10 or less keeps the width from the grid's Fill column sizing.
			if (_parameterSet.CaptionWidth > 10)
			{
				this.dataGrid.Columns["Caption"].Width = _parameterSet.CaptionWidth;
			}

			if (_parameterSet.ValueWidth > 10)
			{
				this.dataGrid.Columns["Value"].Width = _parameterSet.ValueWidth;
			}

			//Resource image visibility
			if (_parameterSet.Resource == null)
			{
				// The hidden picture box's width is given to the grid, e.g. 349 + 85 = 434.
				this.dataGrid.Width += this.pictureBoxGroupImage.Width;
				this.pictureBoxGroupImage.Visible = false;
			}
			else
			{
				pictureBoxGroupImage.Image = _parameterSet.Resource.GetImageDefault();

			}

			//Visibility image visibility
			if (_parameterSet.VisualisationSize == null)
			{
				this.dataGrid.Width += this.pictureBoxVisualization.Width;
				this.pictureBoxVisualization.Visible = false;
			}
			else
			{
				this.pictureBoxVisualization.Visible = true;
				int oldWidth = pictureBoxVisualization.Width;
				int oldHeight = pictureBoxVisualization.Height;
				// The preview box takes the set's size, and the grid absorbs the difference: with
				// an old width of 85 and a new width of 120, the grid shrinks by 35.
				this.pictureBoxVisualization.Size = new Size(_parameterSet.VisualisationSize.Width, _parameterSet.VisualisationSize.Height);
				this.dataGrid.Width += oldWidth - this.pictureBoxVisualization.Width;
			}

		}

		/// <summary>
		/// Double click on group image. Open form to change the rule image
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void PictureBoxGroupImage_DoubleClick(object sender, EventArgs e)
		{
			// Override base logic
			if (this.ExternalGroupImageDoubleClick != null)
			{
				// Returning here skips the built-in picker entirely.
				this.ExternalGroupImageDoubleClick(sender, e);
				return;
			}

			// Base logic
			List<string> sortedList = this._parameterSet.GetPictureSort();
			FormShowImages form = new FormShowImages(this._parameterSet.Resource.Resource, this.pictureBoxGroupImage.Size, this._parameterSet.Resource.Value, _showText, sortedList);
			form.Text = this.FindForm().Text;
			form.Width = 552;
			form.Height = 434;
			form.ShowDialog();
			if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				// On OK, the first selected item's ImageKey becomes the resource value, and the
				// picked image replaces the one shown.
				_parameterSet.Resource.Value = form.ListViewImages.SelectedItems[0].ImageKey;
				this.pictureBoxGroupImage.Image = form.GetImage();
			}
			// Disposed only after the selection and image have been read from it.
			form.Dispose();
		}

		/// <summary>
		/// initialises DataGrid rows with values from RuleParameterSet
		/// </summary>
		public void SetData()
		{

			if (this.dataGrid.Rows.Count > 0)
			{
				try
				{
					// Moves the current cell to the first Value cell; any exception raised while
					// doing so is ignored.
					this.dataGrid.CurrentCell = this.dataGrid.Rows[0].Cells["Value"];
				}
				catch { }
			}

			//Iterate rows
			for (int I = 0; I <= this._parameterSet.RuleParameters.Count - 1; I++)
			{

				RuleParameter ruleParameter = this._parameterSet.RuleParameters[I];

				// Hidden
				if (ruleParameter.Hidden == true)
				{
					// Hidden rows still get their cells set up below.
					this.dataGrid.Rows[I].Visible = false;
				}

				//values from boolean ruleParameter
				if (ruleParameter.DataType != null && ruleParameter.DataType.Equals(typeof(Boolean)))
				{
					// Boolean parameters get a checkbox cell and skip every data-source branch.
					dataGrid.Rows[I].Cells["Value"] = new DataGridViewCheckBoxCell();
					continue;
				}

				// Init values by data source
				// Value 

				if (ruleParameter.KeyValues != null && ruleParameter.KeyValues.Count > 0)
				{
					//ruleparameter value
					DataGridViewCell valueCell = (dataGrid.Rows[I].Cells["Value"] as DataGridViewCell);
					// KeyValues take priority over DataSource, and the cell prepared by
					// SetDataSource is put back into the row.
					ruleParameter.SetDataSource(ref valueCell);
					dataGrid.Rows[I].Cells["Value"] = valueCell;
					continue;
				}

				DataSourceModel ds = ruleParameter.DataSource;
				if (ds != null)
				{
					if (ds.DataSourceType == DataSourceDataType.DataSet)
					{
						DataGridViewCell valueCell = (dataGrid.Rows[I].Cells["Value"] as DataGridViewCell);
						// DataSet rows keep their cell; clicking one opens SelectForm in
						// dataGrid_CellClick.
						ruleParameter.SetDataSource2(ref valueCell);
					}
					else if (ruleParameter.Name == "SprinklerPipeType" && ruleParameter.DataSource.DataTable.Rows.Count == 0)
					{
						// An empty sprinkler pipe type table shows a localized message in a grey,
						// read-only cell instead of a list.
						dataGrid.Rows[I].Cells["Value"].Value = Localization.GetString("labelNoSprinklerPipeTypesWithTee");
						dataGrid.Rows[I].Cells["Value"].Style.BackColor = System.Drawing.Color.Gray;
						dataGrid.Rows[I].Cells["Value"].ReadOnly = true;
					}
					else
					{
						DataGridViewCell valueCell = (dataGrid.Rows[I].Cells["Value"] as DataGridViewCell);
						ruleParameter.SetDataSource1(ref valueCell);
						dataGrid.Rows[I].Cells["Value"] = valueCell;

						try
						{
							// A display name wins; otherwise a DBNull cell takes the ValueName
							// column of the first row in the default view. Exceptions here, such
							// as from an empty view, are swallowed.
							string displayName = ds.GetValueByDisplayName();
							if (!string.IsNullOrEmpty(displayName))
							{
								dataGrid.Rows[I].Cells["Value"].Value = displayName;
							}
							else
							{
								if (dataGrid.Rows[I].Cells["Value"].Value is DBNull)
								{
									dataGrid.Rows[I].Cells["Value"].Value = ds.DataTable.DefaultView[0][ds.ValueName];
								}

							}
						}
						catch { }
					}
				}
			}

			// From here on, CellValidating is forwarded to ExternalCellValidating.
			_isLoaded = true;
		}

		private void pictureBoxGroupImage_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// First forwards the click so a combo box cell opens, then, for DataSet parameters, lets
		/// the user choose rows in SelectForm.
		/// </summary>
		private void dataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				//Click on combobox cell. Sends mouse down event
				DgvUtils.DataGridViewComboBox_CellClick(sender, e);


				//Click on link
				RuleParameter param = this.dataGrid.CurrentCell.OwningRow.Cells["RuleParameter"].Value as RuleParameter;

				if (param == null || param.DataSource == null)
					return;

				//dataset
				if (param.DataSource.DataSourceType == DataSourceDataType.DataSet)
				{
					// The DataSet goes in by ref, and the chosen rows are read back from its
					// Selected_TableName table.
					SelectForm form = new SelectForm(ref param.DataSource.DataSet, param.DataSource.DataTableName, RuleParameterSet.Selected_TableName);

					//init grid
					form.VisibleColumns = new string[] { "FamilyTypeName" };
					form.VisibleColumnsHeaders = new string[] { "Material" };
					form.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

					if (form.ShowDialog() == DialogResult.OK)
					{
						//store string
						param.DataSource.ValueStrings = new List<string>();
						// ValueStrings is rebuilt from the DisplayName column of each selected
						// row, joined by ValueStrings_ToString and shown in the cell.
						foreach (DataRow row in param.DataSource.DataSet.Tables[RuleParameterSet.Selected_TableName].Rows)
						{
							param.DataSource.ValueStrings.Add(row[param.DataSource.DisplayName].ToString());
						}
						param.ValueString = param.DataSource.ValueStrings_ToString();
						this.dataGrid.CurrentCell.OwningRow.Cells["Value"].Value = param.ValueString;
					}
					form.Dispose();
				}
			}
			catch (Exception)
			{
			}
		}

		private void dataGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// Вызываем внешний обработчик события, если назначен
			if (this._isLoaded && this.ExternalCellValidating != null)
			{
				this.ExternalCellValidating(sender, e);
			}
		}

		private void dataGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{

		}

		private void dataGrid_SelectionChanged(object sender, EventArgs e)
		{
			// The preview follows the selected row.
			RefreshVisualisation();
		}

		private void RefreshVisualisation()
		{
			try
			{
				//visibility image
				if (this._parameterSet.VisualisationSize != null)
				{
					// With no current cell, this throws, and the catch below leaves the old image
					// in place.
					RuleParameter ruleParameter = this.dataGrid.CurrentCell.OwningRow.Cells["RuleParameter"].Value as RuleParameter;
					if (ruleParameter != null)
					{
						//Refresh image
						ElementType el = ruleParameter.GetValueObject(this.dataGrid.CurrentCell.OwningRow.Cells["Value"].Value.ToString()) as ElementType;
						if (el != null)
						{
							Size size = _parameterSet.GetSize();
							System.Drawing.Bitmap img = el.GetPreviewImage(size);
							// The previous bitmap is disposed after the swap, unless it is the
							// same object as the new one.
							System.Drawing.Image oldImg = this.pictureBoxVisualization.Image;
							this.pictureBoxVisualization.Image = img;
							if (oldImg != null && oldImg != img)
								oldImg.Dispose();
						}
					}
				}
			}
			catch (Exception)
			{
				// nothing
			}
		}

		//Mouse click bug fx
		private void dataGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			try
			{
				if (dataGrid.IsCurrentCellDirty)
				{
					// Committing while the cell is dirty makes checkbox and combo box edits raise
					// CellValueChanged at once instead of when the cell loses focus.
					dataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
				}
			}
			catch { }
		}

		private void dataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Committed edits redraw the preview too.
			RefreshVisualisation();
		}

		private void pictureBoxVisualization_DoubleClick(object sender, EventArgs e)
		{
			if (this.ExternalVisualizationDoubleClick != null)
			{
				// Nothing happens when no external handler is assigned.
				this.ExternalVisualizationDoubleClick(sender, e);

				return;
			}
		}

		/// <summary>
		/// Inits values of RuleParameterSet by DataGrid values
		/// </summary>
		public void RefreshParameterSet(Document doc)
		{
			try
			{
				var dataGrid = this.dataGrid;

				// Rows are matched by index and skipped unless their RuleParameter cell has the
				// same name. Data-source parameters also store the cell's FormattedValue, which is
				// the shown text, as SelectedDisplayName.
				for (int I = 0; I < this._parameterSet.RuleParameters.Count; I++)
				{
					var ruleParameter = this._parameterSet.RuleParameters[I];
					var row = dataGrid.Rows[I];

					if (row.Cells["RuleParameter"].Value is RuleParameter cellParameter && cellParameter.Name == ruleParameter.Name)
					{
						// A null cell value throws here, which also ends the refresh.
						ruleParameter.ValueString = row.Cells["Value"].Value.ToString();

						//init value in api units
						if (MyUnit.IsValidUnitType(ruleParameter.UnitType))
						{
							// Parsing uses the current culture. Text that doesn't parse fails the
							// whole refresh, so GetRuleParameterSet returns null.
							double valueDoub = Convert.ToDouble(ruleParameter.ValueString);

							double cell2digits = valueDoub;

							try
							{
								// If the conversion fails, the parsed number is kept unchanged,
								// e.g. "12.5" is stored as 12.5.
								cell2digits = MyUnit.CovertToAPI(valueDoub, doc, ruleParameter.UnitType);
							}
							catch { }

							ruleParameter.ValueDouble = cell2digits;

						}


						// rule param with data source
						if (ruleParameter.DataSource != null)
							ruleParameter.DataSource.SelectedDisplayName = row.Cells["Value"].FormattedValue.ToString();
					}
				}
			}
			catch (Exception)
			{
				// Rethrown so GetRuleParameterSet can turn the failure into null.
				throw;
			}
		}

		public RuleParameterSet GetRuleParameterSet(Document document)
		{
			try
			{
				// Returns the same set object, now updated. On failure, values written for earlier
				// rows stay in the set, yet null is returned.
				RefreshParameterSet(document);

				return _parameterSet;
			}
			catch (Exception)
			{
				// nothing
			}
			return null;
		}
	}
}
