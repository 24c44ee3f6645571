/*
 * Context-menu commands for an element-browser grid of Revit elements. They edit cell values, pick
 * a new material, change or replace family types while carrying selected parameter values across,
 * allow or disallow wall joins, and write orientation or swing-direction text into a parameter.
 * Each public click handler hands its work to TaskExecutor.ExecuteTaskModalOrModless, which runs
 * the matching *_ClickTask method. Model edits run inside a transaction from TransactionUtilities,
 * opened only when the owning form is not modal, or inside the
 * StartTransactionForModeless/CommitModelessTransaction pair. Afterwards the browser is reloaded
 * with RefreshDataHEAVY or RefreshDataLIGHT.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.ElementExtentions;
using MilaTix.ElementUtils;
using MilaTix.Revit.Extentions;
using MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses;
using MilaTix.Revit.Extentions.Common.Controls.SwingDirection;
using MilaTix.Revit.Extentions.Common.Forms;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Revit.Extentions.Forms;


using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Utilities.Extensions;
using MilaTix.Utilities;
using MilaTix.Revit.Extentions.Utilities;
using MilaTix.ProgressBar;
using Ac.Mui;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
	public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
	{
		/// <summary>
		/// Asks for one value in FormGetValue, seeded from the first selected cell, and on OK
		/// applies it to every selected cell. A cell whose column resolves to a type parameter is
		/// written into the model only when that parameter is writable and stores String or Double;
		/// this raises refreshNeeded for the caller. Any other cell only has its grid value
		/// replaced, and only if the cell is not read-only.
		/// </summary>
		void ChangeValue(DataGridView dataGridView, ref bool refreshNeeded)
		{
			if (dataGridView.SelectedCells.Count > 0)
			{
				FormGetValue fgv = new FormGetValue(Localization.GetString("menuItemChangeValue"), dataGridView.SelectedCells[0]);
				fgv.ShowDialog();
				if (fgv.DialogResult == DialogResult.OK)
				{
					string sortedColumnName = "";
					
					List<Tuple<System.Data.DataRow,string>> sortedColumsnByDT = new List<Tuple<System.Data.DataRow, string>>();
					// The sort column and the rows captured here are passed to
					// IfColumnSortedAfterChange once every selected cell has been written.
					BidBrowserModify2.IfColumnSortedBeforeChange(dataGridView, out sortedColumnName, out sortedColumsnByDT);


					foreach (DataGridViewCell dataGridViewCell in dataGridView.SelectedCells)
					{
						
						// Every row must carry its ElementInfoCS in the hidden "ZALTEZAElementHid"
						// column. The cast yields null for anything else.
						ElementInfoCS   eic= dataGridViewCell.OwningRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
						bool isType      = false;
						// The lookup sets isType to tell whether the column name matched a type
						// parameter rather than an instance one, and that flag picks the branch
						// below.
						Parameter param  = ParameterUtilsAc.GetParameter_InstanceOrType(eic.Element, dataGridViewCell.OwningColumn.Name, ref isType);
						if (param != null && isType)
						{
							// Type parameters with other storage, such as Integer or ElementId,
							// are skipped and their cell keeps its old value.
							if (!param.IsReadOnly && (param.StorageType == StorageType.String || param.StorageType == StorageType.Double))
							{
								ParameterUtilsAc.SetParameterValueString(param, fgv.ReturnValue);
								dataGridViewCell.Value = fgv.ReturnValue;
								refreshNeeded = true;
							}
						}
						else
							if (!dataGridViewCell.ReadOnly && !isType)
							dataGridViewCell.Value = fgv.ReturnValue;
					}

					
					BidBrowserModify2.IfColumnSortedAfterChange(dataGridView, sortedColumnName, sortedColumsnByDT);

					_elementBrowser.bidBrowser.buttonExport2Excel.Focus();
				}
				// A form shown with ShowDialog is not disposed when it closes, so it is disposed
				// here on both the OK and cancel paths.
				fgv.Dispose();
			}
		}


		/// <summary>
		/// Returns true only when every element has the named parameter and none of them stores an
		/// ElementId. It stops at the first element that fails either test, and an empty list
		/// returns true.
		/// </summary>
		bool Check4ChangeParametersVisible(List<Element> selectedElements, string parameterNames)
		{
			foreach (Element element in selectedElements)
			{
				Parameter param = ParameterUtilsAc.GetParameter(element, parameterNames);
				if (param != null)
				{
					if (param.StorageType != StorageType.ElementId)
						continue;
					else
						return false;
				}
				else
					return false;
			}
			return true;
		}

		/// <summary>
		/// Applies the same test as Check4ChangeParametersVisible, but to each element's type
		/// element. An element with no type element makes the whole check false.
		/// </summary>
		bool Check4ChangeTypeParametersVisible(List<Element> selectedElements, string parameterNames)
		{
			foreach (Element element in selectedElements)
			{
				Element elType = ElementInfoUtils.GetObjectTypeAsElement(element);
				if (elType != null)
				{
					Parameter param = ParameterUtilsAc.GetParameter(elType, parameterNames);
					if (param != null)
					{
						if (param.StorageType != StorageType.ElementId)
							continue;
						else
							return false;
					}
					else
						return false;
				}
				else
					return false;
			}
			return true;
		}

		/// <summary>
		/// True when the parameter behind the first selected grid column, instance or type, is
		/// writable, stores an ElementId and has the Material reference data type. Any exception
		/// during the lookup yields false.
		/// </summary>
		bool Check4Material(Element oElement)
		{
			try
			{
				if (oElement != null)
				{
					
					bool isType           = false;
					Parameter param       = ParameterUtilsAc.GetParameter_InstanceOrType(oElement, _elementBrowser.GetSelectedColumns()[0].Name, ref isType);
					if (param != null)
					{
						if (param.IsReadOnly == false && param.StorageType == StorageType.ElementId && param.Definition.GetDataType() == SpecTypeId.Reference.Material)
							return true;
					}
				}
			}
			catch (Exception)
			{
				;
			}

			return false;
		}

		/// <summary>
		/// Lets the user pick a material for the column's parameter and writes that material's id
		/// to every element in elementsToChange. Returns the chosen material's name, or an empty
		/// string when the parameter is unsuitable, the dialog is cancelled or no material
		/// resolves.
		/// </summary>
		string ChangeMaterial(Element element, DataGridViewColumn dataGridViewColumn, List<Element> elementsToChange)
		{
			string returnValue = string.Empty;
			
			bool isType = false;
			Parameter param = ParameterUtilsAc.GetParameter_InstanceOrType(element, dataGridViewColumn.Name, ref isType);
			if (param != null)
			{
				if (param.IsReadOnly == false && param.StorageType == StorageType.ElementId)
				{
					Element elMaterial = CollectorUtils.GetElement(element.Document, param.AsElementId());
					// The first test accepts a current value that points to a material element.
					// The second lets a Material-typed parameter qualify even when its current
					// value resolves to no element.
					if ((elMaterial != null && elMaterial.Category != null && elMaterial.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Materials) ||
						(param.Definition.GetDataType() == SpecTypeId.Reference.Material && ParameterUtilsAc.GetParameter(element, param.Definition) != null))
					{
						// The list comes from PrepareDataTAbleForChangeMaterial, and its sorted
						// view supplies the rows. Only the name column is shown, double-click is
						// enabled and only one row can be selected.
						FormShowData formShowData = new FormShowData(PrepareDataTAbleForChangeMaterial(element, elMaterial).DefaultView, "Change Material",
							DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300 }, new string[] { "Material", "" }, 0.0);
						formShowData.Width = 300;
						formShowData.EnableDoubleClick();
						formShowData.dataGrid.MultiSelect = false;
						if (formShowData.ShowDialog() == DialogResult.OK)
						{
							DataGridViewSelectedRowCollection dataGridViewSelectedRowCollection = formShowData.dataGrid.SelectedRows;

							ElementId matId = null;
							// Only the first selected row is read, and its hidden CategoryId cell
							// holds the material's ElementId.
							foreach (DataGridViewRow dataGridViewRow in dataGridViewSelectedRowCollection)
							{
								matId = (ElementId)dataGridViewRow.Cells["CategoryId"].Value;
								break;
							}
							if (matId != null)
							{
								Element elMat = CollectorUtils.GetElement(element.Document, matId);
								if (elMat != null)
								{
									// The parameter is looked up again on each element because it
									// may be an instance or a type parameter there. A failure on
									// one element is swallowed so the others are still set, and
									// the name is returned anyway.
									foreach (Element elementToChange in elementsToChange)
									{
										try
										{
											isType = false;
											param = ParameterUtilsAc.GetParameter_InstanceOrType(elementToChange, dataGridViewColumn.Name, ref isType);
											if (param != null)
											{
												param.Set(matId);
											}
										}
										catch
										{
										}
									}
									returnValue = elMat.Name;
								}
							}
						}
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Builds the choice list for ChangeMaterial. If the current material has a category, the
		/// non-type elements of that category are listed; otherwise those of the Materials
		/// category. Despite their names, CategoryName and CategoryId hold each element's name and
		/// id, and the view is sorted by name.
		/// </summary>
		static DataTable PrepareDataTAbleForChangeMaterial(Element element, Element elMaterial)
		{
			FilteredElementCollector filteredElementIds = new FilteredElementCollector(element.Document);
			List<Element> list = new List<Element>();
			if (elMaterial != null && elMaterial.Category != null)
				list = filteredElementIds.OfCategoryId(elMaterial.Category.Id).WhereElementIsNotElementType().ToElements() as List<Element>;
			else
				list = filteredElementIds.OfCategory(BuiltInCategory.OST_Materials).WhereElementIsNotElementType().ToElements() as List<Element>;

			DataTable dataTable = new DataTable();
			dataTable.Columns.Add("CategoryName", typeof(string));
			dataTable.Columns.Add("CategoryId", typeof(ElementId));

			foreach (Element el in list)
			{
				dataTable.Rows.Add(new object[] { el.Name, el.Id });
			}

			dataTable.DefaultView.Sort = "CategoryName";

			return dataTable;
		}

		/// <summary>
		/// True only when every element is a FamilyInstance that can have its type changed and all
		/// of them belong to one family, compared by family Id. That family is returned in fam.
		/// Example: two doors of the same family give true plus that family; a door beside a window
		/// family gives false. An empty list gives true with fam null.
		/// </summary>
		public bool CheckIfChangeTypeIsAvailable(List<Element> selectedElements, out Family fam)
		{
			fam = null;
			foreach (Element element in selectedElements)
			{
				if (element is FamilyInstance)
				{
					FamilyInstance fi = element as FamilyInstance;
					if (fi.CanHaveTypeAssigned() == false)
						return false;
					else
					{
						if (fam == null)
							fam = fi.Symbol.Family;
						else
						{
							if (fam.Id != ((FamilyInstance)element).Symbol.Family.Id)
								return false;
						}
						continue;
					}
				}
				else
					return false;
			}
			return true;
		}

		/// <summary>
		/// Same test as the overload above but without the one-family rule, so instances of
		/// different families can pass.
		/// </summary>
		public bool CheckIfChangeTypeIsAvailable(List<Element> selectedElements)
		{
			foreach (Element element in selectedElements)
			{
				if (element is FamilyInstance)
				{
					FamilyInstance fi = element as FamilyInstance;
					if (fi.CanHaveTypeAssigned() == false)
						return false;
					else
						continue;
				}
				else
					return false;
			}
			return true;
		}

		/// <summary>
		/// Lists the types of the selection's common family, sorted by name, and applies the chosen
		/// type to every selected instance not already on it. Work is committed on success and
		/// rolled back on any exception. A heavy refresh follows whenever at least one ChangeTypeId
		/// call ran.
		/// </summary>
		void ChangeFamilyTypeEPP()
		{
			List<Element> selectedElements = _elementBrowser.GetSelectedElements();
			Family fam = null;
			if (!CheckIfChangeTypeIsAvailable(selectedElements, out fam))
				return;

			var dicTypes = new System.Data.DataTable();
			dicTypes.Columns.Add("FamilySymbolName", typeof(string));
			dicTypes.Columns.Add("FamilySymbolId", typeof(ElementId));
			foreach (FamilySymbol fs in ElementInfoUtils.Symbols(fam))
			{
				dicTypes.Rows.Add(new object[] { fs.Name, fs.Id });

			}
			dicTypes.DefaultView.Sort = "FamilySymbolName";

			FormShowData formShowData = new FormShowData(dicTypes.DefaultView, "Change Family Type",
				DataGridViewSelectionMode.FullRowSelect, new bool[] { true, false }, new int[] { 300 }, new string[] { "Family Type", "" }, 0.0);
			formShowData.EnableDoubleClick();
			formShowData.dataGrid.MultiSelect = false;


			if (formShowData.ShowDialog() == DialogResult.OK)
			{
				DataGridViewSelectedRowCollection dataGridViewSelectedRowCollection = formShowData.dataGrid.SelectedRows;
				ElementId etId = null;
				foreach (DataGridViewRow dataGridViewRow in dataGridViewSelectedRowCollection)
				{
					etId = (ElementId)dataGridViewRow.Cells["FamilySymbolId"].Value;
					break;
				}
				bool refreshNeeded = false;
				if (etId != null)
				{
					
					Transaction trans = null;

					Form ownerForm = _elementBrowser.FindForm();
					// When the owner form is modal, no transaction is started here.
					if (!ownerForm.Modal)
						trans = TransactionUtilities.Start(_document, ownerForm.Text);

					try
					{
						foreach (Element el in selectedElements)
						{
							// Instances already on the target type are skipped, so refreshNeeded
							// stays false if nothing actually changes.
							if (el is FamilyInstance fi && fi.Symbol.Id != etId)
							{
								el.ChangeTypeId(etId);
								refreshNeeded = true;
							}
						}
					
						if (trans != null)
							TransactionUtilities.Commit(trans);
					}
					catch
					{
						if (trans != null)
							TransactionUtilities.RollBack(trans);
					}
				}
				if (refreshNeeded)
					_elementBrowser.RefreshDataHEAVY(false, false);
			}
		}

		/// <summary>
		/// Each click handler only forwards to its *_ClickTask counterpart through
		/// TaskExecutor.ExecuteTaskModalOrModless, and the counterpart holds the real work.
		/// </summary>
		private void menuItemReplaceType_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(() => menuItemReplaceType_ClickTask(sender, e));
		}

		void menuItemReplaceType_ClickTask(object sender, EventArgs e)
		{
			ReplaceFamilyType();
		}

		private void menuItemChangeType_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(() => menuItemChangeType_ClickTask(sender, e));
		}

		void menuItemChangeType_ClickTask(object sender, EventArgs e)
		{
			ChangeFamilyTypeEPP();
		}

		// Save parameters of the old Type of family instance
		List<ParameterInformation> SaveParameters(FamilyInstance fi, List<string> neededParameters)
        {
			// For each requested name, which comes from the grid's selected column names, a
			// snapshot is kept only when ParameterInformation.IsValidParameterForCopying accepts
			// the instance's parameter.
			List<ParameterInformation> parameters = new List<ParameterInformation>();
			Parameter param = null;
			ParameterInformation paramInfo = null;
			foreach (string parName in neededParameters)
            {
				param = ParameterUtilsAc.GetParameter(fi, parName);
				if (ParameterInformation.IsValidParameterForCopying(param))
                {
					paramInfo = new ParameterInformation(param);
					parameters.Add(paramInfo);
				}
            }
			return parameters;
        }

		// Restore old parameters of the new Type of family instance, name based
		public void RestoreParameters(FamilyInstance fi, List<ParameterInformation> parameters)
		{
			// Each value is restored by name on the instance after its type change. A failure on
			// one parameter is swallowed so the rest are still restored.
			foreach (ParameterInformation pi in parameters)
            {
                try
				{
					pi.RestoreParameterByName(fi);
				}
				catch (Exception)
                {
                }
            }
		}

		// Function to replace family type of selected elements with the type choosen by user
		void ReplaceFamilyType()
		{
			// The transaction is opened before the early returns. The finally block rolls back any
			// transaction still in the Started state, which covers empty or invalid selections, a
			// cancelled dialog, no actual change and exceptions. Only a run that changed at least
			// one type commits.
			Transaction trans = null;
			try
			{
				// If the owner form cannot be found, trans stays null and the command continues
				// without its own transaction.
				try
				{	System.Windows.Forms.Form ownerForm = _elementBrowser.FindForm();
					if (!ownerForm.Modal)
						trans = TransactionUtilities.Start(_document, ownerForm.Text);
				}
				catch
				{ }

				List<Element> selectedElements = _elementBrowser.GetSelectedElements();
				List<string> neededParameters = _elementBrowser.GetSelectedColumnsNames();
				if (selectedElements.Count == 0)
					return;
				if (!CheckIfChangeTypeIsAvailable(selectedElements))
					return;
				
				CategoryBrowserForm dialog = new CategoryBrowserForm();
				dialog.ShowKeepOldDimensionsCheckBox(false);
				dialog.buttonEditFamilySetVisible(false);
				dialog.buttonCloseVisible(true);
				dialog.buttonOkVisible(true);
				// The dialog is scoped to the category of the first selected element and receives
				// the whole selection.
				dialog.InitializeForTypeChange(_uiApp, selectedElements[0].Category.Id, selectedElements);
				dialog.Text = Localization.GetString("menuItemReplaceElement");
				if (dialog.ShowDialog() == DialogResult.OK && dialog.SelectedElementId != null)
				{
					// get all the parameters that should be copied to the new family instance (only those which are member of the neededParameters collection and exist on the element)
					List<ParameterInformation> currentFamilyInstanceParameters = null;
					bool typeChanged = false;
					
					foreach (Element element in selectedElements)
					{
						// The progress window opens on the first element processed, and every exit
						// path below hides it again.
						if (!Progress.IsShown)
						{
							Progress.Show(Localization.GetString("globalCaptionProceedingData"), true, false);
						}
						// The cast holds because CheckIfChangeTypeIsAvailable admitted only
						// FamilyInstance elements. Elements for which the chosen id is not a valid
						// type, or that already use it, are left alone.
						if (element.IsValidType(dialog.SelectedElementId) && ((FamilyInstance)element).Symbol.Id != dialog.SelectedElementId)
						{
							// Save parameters of the old Type of family instance
							currentFamilyInstanceParameters = SaveParameters(element as FamilyInstance, neededParameters);
							element.ChangeTypeId(dialog.SelectedElementId);
							// Restore old parameters of the new Type of family instance, name based
							RestoreParameters(element as FamilyInstance, currentFamilyInstanceParameters);
							typeChanged = true;
						}
					}
					if (Progress.IsShown)
					{
						Progress.Hide();
					}
					// Commit and light refresh happen only when at least one element changed type;
					// otherwise the finally block discards the untouched transaction.
					if (typeChanged)
                    {
						if (trans != null)
							TransactionUtilities.Commit(trans);
						_elementBrowser.RefreshDataLIGHT("", null, true, false);

						if (Progress.IsShown)
						{
							Progress.Hide();
						}
					}
					else
                    {
						if (Progress.IsShown)
						{
							Progress.Hide();
						}
					}
				}
			}
			catch (Exception)
			{
				if (Progress.IsShown)
				{
					Progress.Hide();
				}
				return;
			}
			finally
			{
				if (trans != null)
                {
					if (TransactionUtilities.GetStatus(trans) == TransactionStatus.Started)
					{
						TransactionUtilities.RollBack(trans);
					}
				}
			}
		}

		public List<Wall> GetSelectwedWalls()
		{
			// Keeps only the Wall elements from the browser selection, in selection order.
			var elements = _elementBrowser.GetSelectedElements();
			List<Wall> walls = new List<Wall>();
			foreach (var element in elements)
			{
				if (element is Wall)
				{
					Wall wall = element as Wall;
					if(wall != null)
					{
						walls.Add(wall);
					}
				}
			}
			return walls;
		}

		public void menuItemAllowWallJoinsAtEnd_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(() => menuItemAllowWallJoinsAtEnd_ClickTask(sender, e));
		}

		public void menuItemAllowWallJoinsAtEnd_ClickTask(object sender, EventArgs e)
		{
			// Wall end indices 0 and 1 are the start and end of the wall's location curve, so
			// joins are allowed at both ends of every selected wall. Other elements are ignored.
			var elements = _elementBrowser.GetSelectedElements();
			foreach (var element in elements)
			{
				if (element is Wall)
				{
					WallUtils.AllowWallJoinAtEnd(element as Wall, 0);
					WallUtils.AllowWallJoinAtEnd(element as Wall, 1);
				}
			}
		}

		public void menuItemDisallowWallJoinsAtEnd_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(() => menuItemDisallowWallJoinsAtEnd_ClickTask(sender, e));
		}

		public void menuItemDisallowWallJoinsAtEnd_ClickTask(object sender, EventArgs e)
        {
			// Disallows joins at both ends, indices 0 and 1, of every selected wall, ignoring any
			// element that is not a wall.
			var elements = _elementBrowser.GetSelectedElements();
			foreach (var element in elements)
			{
				if (element is Wall)
				{
					WallUtils.DisallowWallJoinAtEnd(element as Wall, 0);
					WallUtils.DisallowWallJoinAtEnd(element as Wall, 1);
				}
			}
		}

		private void menuItemWriteHandFlipOrientation_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(() => menuItemWriteHandFlipOrientation_ClickTask(sender, e));
		}

		private void menuItemWriteHandFlipOrientation_ClickTask(object sender, EventArgs e)
		{
			// Reads the category, parameter name and elements from the grid for String storage. If
			// isParameterSelected is set, a text parameter is picked through
			// InstaceTextParametersGetter instead. Hand and flip state is then written as the two
			// localized labels, and on success the parameter is added to the browser's columns and
			// shown. Every exception is swallowed.
			try
			{
				string parameterName = null;
				List<Element> elements = null;
				DataGridView dataGridView = _elementBrowser.bidBrowser.DataGridView;
				bool isParameterSelected = false;
				Category cat = null;
				if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isParameterSelected, ref cat, ref parameterName,
					ref elements, ref dataGridView, _uiApp.ActiveUIDocument.Document, StorageType.String))
				{
					try
					{
						StartTransactionForModeless(Localization.GetString("menuItemWriteHandFlipOrientation"));
						if (isParameterSelected)
						{
							parameterName = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, cat, "",
												SpecTypeId.String.Text);
						}
						// Returning here still runs the finally block, so the modeless transaction
						// opened above is committed.
						if (string.IsNullOrWhiteSpace(parameterName))
							return;
						// A single element stands for its whole category. Example: one selected
						// door row makes every door the browser holds for that category a target.
						if (elements.Count == 1)
						{
							elements = _elementBrowser.GetAllElementsAsElementsForCategory(cat.Id.IntOrLong());
						}
						
						bool refreshNeeded = false;
						if (SwingDirection.SwingDirection.Write(_uiApp.ActiveUIDocument.Document, cat, parameterName, ref elements, Localization.GetString("globalCaptionNotFlippedMirrored"), Localization.GetString("globalCaptionFlippedMirrored"), 
							true, menuItemWriteHandFlipOrientation.Text, true, refreshNeeded))
						{
							_elementBrowser.AddToAllParametersIfNeeded(parameterName, elements);
							_elementBrowser.AddToSelectedParameters(parameterName);
							_elementBrowser.RefreshDataLIGHT(parameterName, null, true, true, false);
						}
					}
					catch
					{ }
					finally
					{
						CommitModelessTransaction(false);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void menuItemCalculateOrientation_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(() => menuItemCalculateOrientation_ClickTask(sender, e));
		}

		/// <summary>
		/// Follows the same flow as menuItemWriteHandFlipOrientation_ClickTask, but stores each
		/// element's orientation in the chosen text parameter through
		/// OrientationServices.SaveElementOrientation.
		/// </summary>
		private void menuItemCalculateOrientation_ClickTask(object sender, EventArgs e)
		{
			string parameterName = null;
			List<Element> elements = null;
			DataGridView dataGridView = _elementBrowser.bidBrowser.DataGridView;
			bool isParameterSelected = false;
			Category cat = null;
			if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isParameterSelected, ref cat, ref parameterName,
				ref elements, ref dataGridView, _uiApp.ActiveUIDocument.Document, StorageType.String))
			{
				try
				{
					StartTransactionForModeless(Localization.GetString("menuItemCalculateOrientation"));
					if (isParameterSelected)
					{
						parameterName = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, cat, "",
											SpecTypeId.String.Text);
					}
					if (string.IsNullOrWhiteSpace(parameterName))
						return;
					if (elements.Count == 1)
					{
						elements = _elementBrowser.GetAllElementsAsElementsForCategory(cat.Id.IntOrLong());
					}
					
					foreach (Element element in elements)
					{
						OrientationServices.SaveElementOrientation(element, parameterName);
					}
					_elementBrowser.AddToAllParametersIfNeeded(parameterName, elements);
					_elementBrowser.AddToSelectedParameters(parameterName);
					_elementBrowser.RefreshDataLIGHT(parameterName, null, true, true, false);
				}
				catch
				{ }
				finally
				{
					CommitModelessTransaction(false);
				}
			}
		}

		private void menuItemSetSwingDirection_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(() => menuItemSetSwingDirection_ClickTask(sender, e));
		}

		/// <summary>
		/// Follows the same data gathering, but zero or one element is turned into null before
		/// SwingDirection.SwingDirection.Write is called. If Write succeeds and elements is still
		/// null, all browser elements are used when registering the parameter column, not just one
		/// category.
		/// </summary>
		private void menuItemSetSwingDirection_ClickTask(object sender, EventArgs e)
		{
			string parameterName = null;
			List<Element> elements = null;
			DataGridView dataGridView = _elementBrowser.bidBrowser.DataGridView;
			bool isParameterSelected = false;
			Category cat = null;
			if (CopyHostElementMarkCommand.CopyHostElementMarkGetDataFromDataGridREFACTORED(out isParameterSelected, ref cat, ref parameterName,
				ref elements, ref dataGridView, _uiApp.ActiveUIDocument.Document, StorageType.String))
			{
				try
				{
					StartTransactionForModeless(Localization.GetString("menuItemSetSwingDirection"));
					if (isParameterSelected)
					{
						parameterName = InstaceTextParametersGetter.GetParameter(_uiApp.ActiveUIDocument.Document, cat, "",
											SpecTypeId.String.Text);
					}
					if (string.IsNullOrWhiteSpace(parameterName))
						return;
					if (elements.Count == 0 || elements.Count == 1)
					{
						elements = null;
					}
					if (SwingDirection.SwingDirection.Write(_uiApp.ActiveUIDocument.Document, cat, parameterName, ref elements, null, null, false, null, false, false))
					{
						if (elements == null)
                        {
							elements = _elementBrowser.GetAllElementsAsElements();
						}
						_elementBrowser.AddToAllParametersIfNeeded(parameterName, elements);
						_elementBrowser.AddToSelectedParameters(parameterName);
						_elementBrowser.RefreshDataLIGHT(parameterName, null, true, true, false);
					}
				}
				catch
				{ }
				finally
				{
					CommitModelessTransaction(false);
				}
			}
		}
	}
}
