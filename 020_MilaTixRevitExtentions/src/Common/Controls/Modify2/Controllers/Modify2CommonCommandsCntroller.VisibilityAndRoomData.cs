using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using Ac.Mui;
using MilaTix.Revit.Extentions.Common.Interfaces;
using MilaTix.Common.Excecutors.AppDomainBasedStatic;
using MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.BID.ModifyElementsMenuItems;
using MilaTix.Utilities.Extensions;
using MilaTix.ElementExtentions;
using MilaTix.Revit.Extentions.BID;




namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
	public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
	{
		/// <summary>
		/// Skips elements with a null category; the first category seen sets singleCategoryId and
		/// any later id that differs returns false. Example: categories A, null, A gives true with
		/// A; A then B gives false with singleCategoryId left at A. An empty list, or one where
		/// every category is null, returns true with singleCategoryId null.
		/// </summary>
		public bool IsElementsOfSingleCategory(List<Element> elements, out ElementId singleCategoryId)
		{
			singleCategoryId = null;
			foreach (Element element in elements)
			{
				if (!(element.Category == null))
				{
					if (singleCategoryId == null)
					{
						singleCategoryId = element.Category.Id;
					}
					else if (singleCategoryId.IntOrLong() != element.Category.Id.IntOrLong())
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// True only when every element is in the active UI document, is a FamilyInstance and can
		/// have a type assigned. The first element failing any check returns false, and an empty
		/// list returns true.
		/// </summary>
		private bool SetReplaceTypeVisible(List<Element> selectedElements, UIApplication uiApp)
		{
			foreach (Element selectedElement in selectedElements)
			{
				if (!MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, selectedElement.Document))
				{
					return false;
				}
				if (!(selectedElement is FamilyInstance))
				{
					return false;
				}
				if (!(selectedElement as FamilyInstance).CanHaveTypeAssigned())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same checks as SetReplaceTypeVisible, plus every instance's symbol must belong to one
		/// family. An empty list returns true.
		/// </summary>
		private bool SetChangeTypeVisible(List<Element> selectedElements, UIApplication uiApp)
		{
			// -1 marks that no family id has been recorded yet; the first instance stores its
			// family id and each later one must match it.
			long num = -1L;
			foreach (Element selectedElement in selectedElements)
			{
				if (!MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, selectedElement.Document))
				{
					return false;
				}
				if (!(selectedElement is FamilyInstance))
				{
					return false;
				}
				FamilyInstance familyInstance = selectedElement as FamilyInstance;
				if (!familyInstance.CanHaveTypeAssigned())
				{
					return false;
				}
				if (num == -1)
				{
					num = familyInstance.Symbol.Family.Id.IntOrLong();
				}
				else if (num != familyInstance.Symbol.Family.Id.IntOrLong())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The loop returns while handling the first element, so only that element decides the
		/// result. A non-wall first element gives false, and an empty list gives false. A wall
		/// gives false when both ends already allow joins and true when at least one end disallows
		/// them.
		/// </summary>
		private bool SetAllowWallJoinsEndEnabled(List<Element> elements, UIApplication uiApp)
		{
			Wall wall = null;
			foreach (Element element in elements)
			{
				if (element is Wall)
				{
					wall = element as Wall;
					if (wall == null)
					{
						continue;
					}
					// Ends 0 and 1 are the wall's two ends as indexed by WallUtils.
					bool flag = WallUtils.IsWallJoinAllowedAtEnd(wall, 0);
					bool flag2 = WallUtils.IsWallJoinAllowedAtEnd(wall, 1);
					if (flag && flag2)
					{
						return false;
					}
					if (!flag)
					{
						return true;
					}
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Also decided by the first element alone. For a wall, both ends allowed gives true, both
		/// disallowed gives false, and a mix gives true. Example: end 0 allowed and end 1
		/// disallowed enables both this item and the allow item.
		/// </summary>
		private bool SetDisallowWallJoinsEndEnabled(List<Element> elements, UIApplication uiApp)
		{
			Wall wall = null;
			foreach (Element element in elements)
			{
				if (element is Wall)
				{
					wall = element as Wall;
					if (wall == null)
					{
						continue;
					}
					bool flag = WallUtils.IsWallJoinAllowedAtEnd(wall, 0);
					bool flag2 = WallUtils.IsWallJoinAllowedAtEnd(wall, 1);
					if (flag && flag2)
					{
						return true;
					}
					if (!flag && !flag2)
					{
						return false;
					}
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// True only when every element is in the active document, has a category, and that
		/// category id is -2000011. A null category or a non-active document returns false at once.
		/// </summary>
		private bool SetAllowDisallowWallJoinsEndMenu(List<Element> elements, UIApplication uiApp)
		{
			int num = 0;
			foreach (Element element in elements)
			{
				if (!MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, element.Document))
				{
					return false;
				}
				if (element.Category == null)
				{
					return false;
				}
				if (element.Category.Id.IntOrLong() == -2000011)
				{
					num++;
				}
			}
			// Requiring num != 0 makes an empty selection return false. The count comparison
			// rejects mixed selections: 3 elements with 2 matches gives 2 != 3, so false.
			if (num == elements.Count && num != 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when every element is a Wall in the active document whose WallType kind is Curtain.
		/// An empty list returns true.
		/// </summary>
		private bool SetReplaceCurtainWallWithWindow(List<Element> selectedElements, UIApplication uiApp)
		{
			foreach (Element selectedElement in selectedElements)
			{
				if (!MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, selectedElement.Document))
				{
					return false;
				}
				if (!(selectedElement is Wall))
				{
					return false;
				}
				if ((selectedElement as Wall).WallType.Kind == WallKind.Curtain)
				{
					continue;
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shows room data using the LessWall wall calculation method.
		/// </summary>
		public void menuItemShowRoomDataLessWall_Click(object sender, EventArgs e)
		{
			ShowRoomsData(MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.WallCalculationMetod.LessWall);
		}

		/// <summary>
		/// Shows room data using the CeilingHeight wall calculation method.
		/// </summary>
		public void menuItemShowRoomsDataByCeilingHeight_Click(object sender, EventArgs e)
		{
			ShowRoomsData(MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.WallCalculationMetod.CeilingHeight);
		}

		private void ShowRoomsData(MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.WallCalculationMetod oWallCalculationMetod)
		{
			// A null table means nothing is selected, so no room data is computed and only the
			// table cleanup below runs.
			DataTable selectionIds = GetSelectionIds();
			DataSet dataSet = new DataSet();
			if (selectionIds != null)
			{
				// GetRoomsWalls fills dataSet, including the "RoomCurves" table the form reads. A
				// false result returns without showing the form.
				if (!MilaTix.Revit.Extentions.Common.Controls.RoomData.HellperClasses.RoomWalls.GetRoomsWalls(this._uiApp, ref dataSet, ref selectionIds, oWallCalculationMetod, showLog: false, useRoomsSelection: true, null, showRoomsData: true))
				{
					return;
				}
				new MilaTix.Revit.Extentions.Common.Controls.RoomData.Forms.FormShowRoomsData(dataSet.Tables["RoomCurves"], selectionIds, this._uiApp, "MultipleSegmentDataCompact")
				{
					// The form gets its own modeless transaction flag only when the browser's host
					// form is not shown modally.
					initTransaction4Modless = !_elementBrowser.FindForm().Modal
				}.ShowDialog();
			}
			// Detaches the "RoomCurves" table from the local data set once the dialog has closed.
			if (dataSet.Tables.Contains("RoomCurves"))
			{
				dataSet.Tables.Remove("RoomCurves");
			}
		}

		/// <summary>
		/// Returns null for a null or empty selection so callers can skip the command. Otherwise
		/// returns a "Selection" table with one row per selected element.
		/// </summary>
		internal DataTable GetSelectionIds()
		{
			List<Element> selectedElements = _elementBrowser.GetSelectedElements();
			if (selectedElements == null)
			{
				return null;
			}
			if (selectedElements.Count <= 0)
			{
				return null;
			}
			DataTable dataTable = new DataTable("Selection");
			// Added without a type, so the column holds strings; an element id of 12345 is stored
			// as "12345".
			dataTable.Columns.Add("Id");
			dataTable.Columns.Add("ElementObject", typeof(Element));
			foreach (Element item in selectedElements)
			{
				dataTable.Rows.Add(item.Id.IntOrLong(), item);
			}
			return dataTable;
		}

		/// <summary>
		/// Offers the item only when every checked row is in the active document and has category
		/// -2003600. Any exception gives false, including a row whose "ZALTEZAElementHid" cell holds no
		/// ElementInfoCS.
		/// </summary>
		private bool SetMenuItemSetZone(UIApplication uiApp)
		{
			bool result = true;
			try
			{
				// A single selected row, a single cell, or cells on one row makes the check run
				// over every row in the grid, not just the selected ones.
				if (_elementBrowser.bidBrowser.dataGridView.SelectedRows.Count == 1 || _elementBrowser.bidBrowser.dataGridView.SelectedCells.Count == 1 || MilaTix.Utilities.DgvUtils.IsSelectedCellsOnSameRow(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
				{
					foreach (DataGridViewRow row in _elementBrowser.bidBrowser.dataGridView.Rows)
					{
						// A row outside the active document returns false at once. A category
						// mismatch only clears result, so the scan goes on and a later row can
						// still return false.
						if (!MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, (row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS).Element.Document))
						{
							return false;
						}
						if ((row.Cells["ZALTEZAElementHid"].Value as ElementInfoCS).Element.Category.Id.IntOrLong() != -2003600)
						{
							result = false;
						}
					}
					return result;
				}
				if (_elementBrowser.bidBrowser.dataGridView.SelectedRows.Count <= 1 && MilaTix.Utilities.DgvUtils.IsSelectedCellsOnSameRow(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
				{
					return result;
				}
				// Checks the selected rows, then the owning row of each selected cell. A row can
				// be checked twice, which only ever clears result again.
				foreach (DataGridViewRow selectedRow in _elementBrowser.bidBrowser.dataGridView.SelectedRows)
				{
					if (!MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, (selectedRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS).Element.Document))
					{
						return false;
					}
					if ((selectedRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS).Element.Category.Id.IntOrLong() != -2003600)
					{
						result = false;
					}
				}
				foreach (DataGridViewCell selectedCell in _elementBrowser.bidBrowser.dataGridView.SelectedCells)
				{
					if (!MilaTix.ElementUtils.DocumentUtils.IsActiveUIDocument(uiApp, (selectedCell.OwningRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS).Element.Document))
					{
						return false;
					}
					if ((selectedCell.OwningRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS).Element.Category.Id.IntOrLong() != -2003600)
					{
						result = false;
					}
				}
				return result;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Runs the task through TaskExecutor so it works whether the browser is hosted modally or
		/// modelessly.
		/// </summary>
		private void menuItemCalculateAreas_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(delegate
			{
				menuItemCalculateAreas_ClickTask(sender, e);
			});
		}

		private void menuItemCalculateAreas_ClickTask(object sender, EventArgs e)
		{
			Category category = null;
			string parameterName = string.Empty;
			List<Element> listElement = new List<Element>();
			DataGridView dataGridView = _elementBrowser.bidBrowser.DataGridView;
			try
			{
				StartTransactionForModeless(Localization.GetString("menuItemCalculateAreas"));
				// Reads the target category, the parameter name and the elements from the grid. A
				// false result or a blank parameter name returns, and the finally block still
				// commits the transaction.
				if (!MilaTix.Revit.Extentions.Common.Controls.Modify2MenuCommands.CalculateAreas.CalculateAreasGetDataFromDataGrid(ref category, ref parameterName, ref listElement, ref dataGridView, _uiApp.ActiveUIDocument.Document) || string.IsNullOrWhiteSpace(parameterName))
				{
					return;
				}
				// The list filled above is replaced by the browser selection. A single selected
				// element with a known category widens to every element of that category in the
				// browser, so one clicked cell calculates the whole category.
				listElement = _elementBrowser.GetSelectedElements();
				if (listElement.Count == 1 && category != null)
				{
					listElement = _elementBrowser.GetAllElementsAsElementsForCategory(category.Id.IntOrLong());
				}
				CalculateAreas calculateAreas = new CalculateAreas(_uiApp);
				// The calculation runs inside a subtransaction that is rolled back, so model
				// changes made while calculating are undone. Only the returned values are written
				// afterwards, in the outer transaction.
				SubTransaction subTransaction = new SubTransaction(_document);
				subTransaction.Start();
				List<MilaTix.ElementUtils.StorageClasses.ElementAndObject> list = calculateAreas.Calculate(listElement);
				subTransaction.RollBack();
				if (list != null && list.Count > 0)
				{
					foreach (MilaTix.ElementUtils.StorageClasses.ElementAndObject item in list)
					{
						try
						{
							// A failed write for one element is swallowed so the rest of the
							// elements still get their values.
							MilaTix.ElementUtils.ParameterUtilsAc.SetParameterValue(item.Element, parameterName, item.Value);
						}
						catch
						{
						}
					}
				}
				// Makes sure the written parameter appears as a column and refreshes it, even when
				// nothing was calculated.
				_elementBrowser.AddToAllParametersIfNeeded(parameterName, listElement);
				_elementBrowser.AddToSelectedParameters(parameterName);
				_elementBrowser.RefreshDataLIGHT(parameterName, null, refreshEditorBox: true);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Localization.GetString("menuItemCalculateAreas"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				CommitModelessTransaction();
			}
		}

		private void menuItemSortMark_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(delegate
			{
				menuItemSortMark_ClickTask(sender, e);
			});
		}

		private void menuItemSortMark_ClickTask(object sender, EventArgs e)
		{
			try
			{
				StartTransactionForModeless(Localization.GetString("FormSortMark_TabPageSortMark"));
				Category category = null;
				string parameterName = null;
				List<Element> elements = null;
				List<Element> selectedElements = _elementBrowser.GetSelectedElements();
				// A first selected element with category id -2000220 hands off to the grid sort
				// instead. A null category on that element throws, and the catch below shows the
				// message.
				if (selectedElements.Count > 0 && selectedElements[0].Category.Id.IntOrLong() == -2000220)
				{
					menuItemSortGrids_Click(null, null);
				}
				else if (ToolStripMenuItemSortMarkGetData(ref category, ref parameterName, ref elements))
				{
					// A list of zero or one element is replaced with null before it is passed to
					// Sort.
					if (elements.Count == 1 || elements.Count == 0)
					{
						elements = null;
					}
					// A blank parameter name ends the task. The finally block still commits, but
					// the Progress.Hide call after it is not reached.
					if (string.IsNullOrWhiteSpace(parameterName))
					{
						return;
					}
					string schemaLocation = LibraryLocation;
					// The browser column is added and refreshed only when the sort form exits with
					// OK; parameterName is passed by ref, so the refresh uses whatever name Sort
					// leaves in it.
					if (MilaTix.Revit.Extentions.Common.Controls.SortMarkClasses.SortMarkFunctions.Sort(_uiApp, category, ref parameterName, ref elements, out var changedElements, schemaLocation, "", false, true, false, "") == MilaTix.Global.FormExitCodes.OK)
					{
						_elementBrowser.AddToAllParametersIfNeeded(parameterName, elements);
						_elementBrowser.AddToSelectedParameters(parameterName);
						_elementBrowser.RefreshDataLIGHT(parameterName, null, refreshEditorBox: true);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Localization.GetString("FormSortMark_TabPageSortMark"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				CommitModelessTransaction();
			}
			// Runs after the commit both on normal completion and after a caught exception.
			MilaTix.ProgressBar.Progress.Hide();
		}

		/// <summary>
		/// Tries four selection shapes in order: a single cell; one row, or cells on one row; cells
		/// in one column; and several rows or cells across rows. It returns true only when a
		/// category is found. Any exception, including one from a row whose hidden cell holds
		/// neither an Element nor an ElementInfoCS, returns false.
		/// </summary>
		private bool ToolStripMenuItemSortMarkGetData(ref Category category, ref string parameterName, ref List<Element> elements)
		{
			try
			{
				if (_elementBrowser.bidBrowser.dataGridView.SelectedCells.Count == 1)
				{
					bool flag = false;
					Element element = null;
					elements = new List<Element>();
					// The clicked column's Name is used as the parameter name looked up on the
					// element.
					parameterName = _elementBrowser.bidBrowser.dataGridView.Columns[_elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ColumnIndex].Name;
					object value = _elementBrowser.bidBrowser.dataGridView.Rows[_elementBrowser.bidBrowser.dataGridView.SelectedCells[0].OwningRow.Index].Cells["ZALTEZAElementHid"].Value;
					if (value is Element)
					{
						element = value as Element;
					}
					else if (value is ElementInfoCS)
					{
						element = (value as ElementInfoCS).Element;
					}
					// If the hidden cell held neither type, element is null here and the exception
					// lands in the catch, which returns false.
					if (element.Category != null)
					{
						category = element.Category;
					}
					StorageType storageType = StorageType.None;
					if (element != null)
					{
						// flag is set when the column's parameter is missing, not a string, or
						// read-only. Example: a writable string parameter keeps the column name,
						// while a double parameter switches to the "SortMark" text parameter at
						// 483.
						Parameter parameter = MilaTix.ElementUtils.ParameterUtilsAc.GetParameter(element, parameterName);
						if (parameter != null)
						{
							if (parameter.StorageType != StorageType.String)
							{
								flag = true;
							}
							if (storageType == StorageType.None)
							{
								storageType = parameter.StorageType;
							}
							if (parameter.StorageType != storageType)
							{
								flag = true;
							}
							if (!parameter.IsReadOnly)
							{
								category = element.Category;
								elements.Add(element);
							}
							else
							{
								elements.Add(element);
								flag = true;
							}
						}
						else
						{
							flag = true;
						}
					}
					if (category != null)
					{
						if (flag)
						{
							parameterName = InstaceTextParametersGetter.GetTextParameter(_uiApp.ActiveUIDocument.Document, category, "SortMark");
							return true;
						}
						return true;
					}
					return false;
				}
				// A whole-row selection has no column to sort by, so the "SortMark" text parameter
				// for the category is always used. elements stays empty, and the caller turns that
				// into null.
				if (_elementBrowser.bidBrowser.dataGridView.SelectedRows.Count == 1 || MilaTix.Utilities.DgvUtils.IsSelectedCellsOnSameRow(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
				{
					Element element2 = null;
					elements = new List<Element>();
					object value2 = _elementBrowser.bidBrowser.dataGridView.Rows[_elementBrowser.bidBrowser.dataGridView.SelectedCells[0].OwningRow.Index].Cells["ZALTEZAElementHid"].Value;
					if (value2 is Element)
					{
						element2 = value2 as Element;
					}
					else if (value2 is ElementInfoCS)
					{
						element2 = (value2 as ElementInfoCS).Element;
					}
					if (element2.Category != null)
					{
						category = element2.Category;
					}
					if (category != null)
					{
						parameterName = InstaceTextParametersGetter.GetTextParameter(_uiApp.ActiveUIDocument.Document, category, "SortMark");
						return true;
					}
					return false;
				}
				// Every selected row must share one category; the first mismatch returns false.
				if (MilaTix.Utilities.DgvUtils.IsSelectedCellsOnSameColumn(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
				{
					Element element3 = null;
					bool flag2 = false;
					elements = new List<Element>();
					parameterName = _elementBrowser.bidBrowser.dataGridView.Columns[_elementBrowser.bidBrowser.dataGridView.SelectedCells[0].ColumnIndex].Name;
					foreach (DataGridViewRow selectedRow in _elementBrowser.GetSelectedRows())
					{
						object value3 = selectedRow.Cells["ZALTEZAElementHid"].Value;
						if (value3 is Element)
						{
							element3 = value3 as Element;
						}
						else if (value3 is ElementInfoCS)
						{
							element3 = (value3 as ElementInfoCS).Element;
						}
						if (element3.Category != null)
						{
							if (category == null)
							{
								category = element3.Category;
							}
							else if (category.Id != element3.Category.Id)
							{
								return false;
							}
						}
						StorageType storageType2 = StorageType.None;
						if (element3 != null)
						{
							Parameter parameter2 = MilaTix.ElementUtils.ParameterUtilsAc.GetParameter(element3, parameterName);
							// Unlike the single-cell branch, a row whose parameter is missing is
							// neither added to elements nor sets flag2.
							if (parameter2 != null)
							{
								if (parameter2.StorageType != StorageType.String)
								{
									flag2 = true;
								}
								if (storageType2 == StorageType.None)
								{
									storageType2 = parameter2.StorageType;
								}
								if (parameter2.StorageType != storageType2)
								{
									flag2 = true;
								}
								if (!parameter2.IsReadOnly)
								{
									category = element3.Category;
									elements.Add(element3);
								}
								else
								{
									elements.Add(element3);
									flag2 = true;
								}
							}
						}
					}
					if (category != null)
					{
						if (flag2)
						{
							parameterName = InstaceTextParametersGetter.GetTextParameter(_uiApp.ActiveUIDocument.Document, category, "SortMark");
							return true;
						}
						return true;
					}
					return false;
				}
				// Collects each selected row's element that has a category. A category mismatch
				// returns false, and the "SortMark" text parameter is always used.
				if (_elementBrowser.bidBrowser.dataGridView.SelectedRows.Count > 1 || !MilaTix.Utilities.DgvUtils.IsSelectedCellsOnSameRow(_elementBrowser.bidBrowser.dataGridView.SelectedCells))
				{
					Element element4 = null;
					elements = new List<Element>();
					foreach (DataGridViewRow selectedRow2 in _elementBrowser.GetSelectedRows())
					{
						object value4 = selectedRow2.Cells["ZALTEZAElementHid"].Value;
						if (value4 is Element)
						{
							element4 = value4 as Element;
						}
						else if (value4 is ElementInfoCS)
						{
							element4 = (value4 as ElementInfoCS).Element;
						}
						if (element4.Category != null)
						{
							elements.Add(element4);
							if (category == null)
							{
								category = element4.Category;
							}
							else if (category.Id != element4.Category.Id)
							{
								return false;
							}
						}
					}
					if (category != null)
					{
						parameterName = InstaceTextParametersGetter.GetTextParameter(_uiApp.ActiveUIDocument.Document, category, "SortMark");
						return true;
					}
					return false;
				}
			}
			catch
			{
				return false;
			}
			// Reached when none of the four selection shapes matched.
			return false;
		}

		/// <summary>
		/// Shows or hides the parent item and its three sub-items together.
		/// </summary>
		private void SetSetFramingLocationMarkMenu(bool visible)
		{
			MilaTix.Utilities.GuiControlUtils.SetMenuItemVisible(ref menuItemSetFramingLocationMark, visible);
			MilaTix.Utilities.GuiControlUtils.SetMenuItemVisible(ref menuItemSetFramingLocationMarkStart, visible);
			MilaTix.Utilities.GuiControlUtils.SetMenuItemVisible(ref menuItemSetFramingLocationMarkLocation, visible);
			MilaTix.Utilities.GuiControlUtils.SetMenuItemVisible(ref menuItemSetFramingLocationMarkEnd, visible);
		}

		/// <summary>
		/// Creates new menu items on each call and inserts the parent at index in GridContextMenu.
		/// The sub-items are created first so they can be added to its drop-down.
		/// </summary>
		private void InitalizeSetFramingLocationMarkMenuItem(int index)
		{
			menuItemSetFramingLocationMarkStart = new ToolStripMenuItem();
			menuItemSetFramingLocationMarkStart.Name = "menuItemSetFramingLocationMarkStart";
			menuItemSetFramingLocationMarkStart.Size = new System.Drawing.Size(203, 22);
			menuItemSetFramingLocationMarkStart.Text = Localization.GetString("menuItemSetFramingLocationMarkStart");
			menuItemSetFramingLocationMarkStart.Click += menuItemSetFramingLocationMarkStart_Click;
			menuItemSetFramingLocationMarkLocation = new ToolStripMenuItem();
			menuItemSetFramingLocationMarkLocation.Name = "menuItemSetFramingLocationMarkLocation";
			menuItemSetFramingLocationMarkLocation.Size = new System.Drawing.Size(203, 22);
			menuItemSetFramingLocationMarkLocation.Text = Localization.GetString("menuItemSetFramingLocationMarkLocation");
			// The middle item is wired to menuItemSetFramingLocationMark_Click, not to a handler
			// of its own.
			menuItemSetFramingLocationMarkLocation.Click += menuItemSetFramingLocationMark_Click;
			menuItemSetFramingLocationMarkEnd = new ToolStripMenuItem();
			menuItemSetFramingLocationMarkEnd.Name = "menuItemSetFramingLocationMarkEnd";
			menuItemSetFramingLocationMarkEnd.Size = new System.Drawing.Size(203, 22);
			menuItemSetFramingLocationMarkEnd.Text = Localization.GetString("menuItemSetFramingLocationMarkEnd");
			menuItemSetFramingLocationMarkEnd.Click += menuItemSetFramingLocationMarkEnd_Click;
			menuItemSetFramingLocationMark = new ToolStripMenuItem();
			menuItemSetFramingLocationMark.DropDownItems.AddRange(new ToolStripItem[3]
			{
				menuItemSetFramingLocationMarkStart,
				menuItemSetFramingLocationMarkLocation,
				menuItemSetFramingLocationMarkEnd
			});
			menuItemSetFramingLocationMark.Name = "menuItemSetFramingLocationMark";
			menuItemSetFramingLocationMark.Size = new System.Drawing.Size(203, 22);
			menuItemSetFramingLocationMark.Text = Localization.GetString("menuItemSetFramingLocationMark");
			GridContextMenu.Items.Insert(index, menuItemSetFramingLocationMark);
		}

		private void menuItemSortGrids_Click(object sender, EventArgs e)
		{
			// Sorts the grids of the active document, then refreshes the browser without updating
			// the filter or resetting the columns. When called from the sort-mark task, it runs
			// inside that task's transaction.
			SortGrids.SortGrids.Sort(_uiApp.ActiveUIDocument.Document, true, null, null);
			_elementBrowser.RefreshDataHEAVY(updateFilter: false, reSetColumns: false);
		}

		private void menuItemChangeValue_Click(object sender, EventArgs e)
		{
			TaskExecutor.ExecuteTaskModalOrModless(delegate
			{
				menuItemChangeValue_ClickTask(sender, e);
			});
		}

        /// <summary>
        /// If the grid has its own changeValueCustom delegate, that delegate does all the work.
        /// Otherwise the cases are tried in order: plain parameters, material, type parameters, the
        /// custom subroutine, then the generic ChangeValue. An empty column selection throws at
        /// selectedColumns[0] and is shown in the message box.
        /// </summary>
        private void menuItemChangeValue_ClickTask(object sender, EventArgs e)
        {
            try
            {
                StartTransactionForModeless(Localization.GetString("menuItemChangeValue"));
                if (_elementBrowser.bidBrowser.changeValueCustom == null)
                {
                    List<Element> elementsSelected = _elementBrowser.GetSelectedElements();
                    List<DataGridViewColumn> selectedColumns = _elementBrowser.GetSelectedColumns();
                    if (Check4ChangeParametersVisible(elementsSelected, selectedColumns[0].Name))
                    {
                        // The modeless host asks for a value seeded from the first selected cell
                        // and writes it itself. Otherwise the grid's own change-value command is
                        // used.
                        if (isModlessForm)
                        {
                            try
                            {
                                if (_elementBrowser.bidBrowser.dataGridView.SelectedCells.Count > 0)
                                {
                                    FormGetValue formGetValue = new FormGetValue(Localization.GetString("menuItemChangeValue"), _elementBrowser.bidBrowser.dataGridView.SelectedCells[0]);
                                    formGetValue.ShowDialog();
                                    try
                                    {
                                        if (formGetValue.DialogResult == DialogResult.OK)
                                        {
                                            // The updater is off while values are written and is
                                            // turned back on after the refresh.
                                            _elementBrowser.ExecuteUpdater = false;
                                            string columnName = _elementBrowser.bidBrowser.dataGridView.SelectedCells[0].OwningColumn.Name;
                                            foreach (Element item in elementsSelected)
                                            {
                                                try
                                                {
                                                    // Linked elements and null entries are skipped; each
                                                    // element's failure is swallowed so the others are
                                                    // still written.
                                                    if (item != null && !MilaTix.ElementUtils.DocumentUtils.IsElementLinked(item, _document))
                                                    {
                                                        Parameter parameter = MilaTix.ElementUtils.ParameterUtilsAc.GetParameter(item, columnName);
                                                        if (parameter != null)
                                                        {
                                                            // Double values are converted from display units to
                                                            // internal units. A Yes/No integer takes a bool
                                                            // stored as 1 or 0, and other integers take an int.
                                                            // Strings take the form's text value. Other storage
                                                            // types are left unchanged.
                                                            switch (parameter.StorageType)
                                                            {
                                                                case StorageType.Double:
                                                                    double input = MilaTix.Revit.UnitUtilities.UnitsToApiConversionExtensionMethods.Parameter_DUT_ToApi((double)formGetValue.ReturnValueObject, parameter);
                                                                    parameter.Set(input);
                                                                    break;
                                                                case StorageType.Integer:
                                                                    if (parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                                                                    {
                                                                        parameter.Set((bool)formGetValue.ReturnValueObject ? 1 : 0);
                                                                    }
                                                                    else
                                                                    {
                                                                        parameter.Set((int)formGetValue.ReturnValueObject);
                                                                    }
                                                                    break;
                                                                case StorageType.String:
                                                                    parameter.Set(formGetValue.ReturnValue);
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            _elementBrowser.RefreshDataLIGHT(columnName, null, refreshEditorBox: true);
                                            _elementBrowser.ExecuteUpdater = true;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // Disposed after the dialog whether or not OK was chosen,
                                    // unless an exception escaped before this line.
                                    formGetValue.Dispose();
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            _elementBrowser.bidBrowser.miChangeValue_Click(null, null);
                            try
                            {
                                // Refreshes only when the browser's form is modeless.
                                if (!_elementBrowser.FindForm().Modal)
                                {
                                    _elementBrowser.RefreshDataLIGHT("", null, refreshEditorBox: true);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (Check4Material(elementsSelected[0]))
                    {
                        // ChangeMaterial returns the text to show. When it is not blank, the
                        // column is refreshed and each selected row's cell is set to that text.
                        string text = ChangeMaterial(elementsSelected[0], _elementBrowser.GetSelectedColumns()[0], elementsSelected);
                        try
                        {
                            if (!string.IsNullOrWhiteSpace(text))
                            {
                                _elementBrowser.RefreshDataLIGHT(_elementBrowser.GetSelectedColumns()[0].Name, null, refreshEditorBox: true);
                                foreach (DataGridViewRow selectedRow in _elementBrowser.GetSelectedRows())
                                {
                                    selectedRow.Cells[_elementBrowser.GetSelectedColumns()[0].Name].Value = text;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (CheckForTypeParameters(_uiApp))
                    {
                        // After the type parameter change, refreshes only when the browser's form
                        // is modeless.
                        menuItemChangeTypeParameterValue_Click(null, null);
                        if (!_elementBrowser.FindForm().Modal)
                        {
                            _elementBrowser.RefreshDataLIGHT("", null, refreshEditorBox: true);
                        }
                    }
                    else if (ChangeValueCustomSubRoutine != null && ChangeValueCustomSubRoutineCheckAvailability != null && ChangeValueCustomSubRoutineCheckAvailability(elementsSelected, selectedColumns[0].Name))
                    {
                        ChangeValueCustomSubRoutine(elementsSelected, selectedColumns[0].Name, _elementBrowser.uiApp);
                    }
                    else
                    {
                        bool valueChanged = false;
                        // The generic change refreshes by column name only when exactly one column
                        // is selected; otherwise it refreshes with an empty name.
                        ChangeValue(_elementBrowser.bidBrowser.dataGridView, ref valueChanged);
                        if (valueChanged)
                        {
                            string parameterName = "";
                            if (selectedColumns.Count == 1)
                            {
                                parameterName = selectedColumns[0].Name;
                            }
                            _elementBrowser.RefreshDataLIGHT(parameterName, null, refreshEditorBox: true);
                        }
                    }
                }
                else
                {
                    _elementBrowser.bidBrowser.changeValueCustom(_elementBrowser.bidBrowser.dataGridView);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Localization.GetString("menuItemChangeValue"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Commits on every path, including the early branches and after a shown exception.
                CommitModelessTransaction();
            }
        }
    }
}
