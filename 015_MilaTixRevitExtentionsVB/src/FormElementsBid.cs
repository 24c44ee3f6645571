/*
 * Holds only three nested enumerations and no methods or fields, so the class serves as a
 * container of named constants: exit codes, work modes and modification modes, each numbered from
 * zero in declaration order.
 */
using Microsoft.VisualBasic;
using Elsehemy.Windows.Forms;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.UnitUtilities;
using MilaTix;
using MilaTix.Geometry;
using MilaTix.Revit.Extentions;
using Autodesk.Revit.UI.Selection;

namespace MilaTix.Revit.Extentions.VB
{
	internal class FormElementsBid
	{

		#region " Enumerations "
		/// <summary>
		/// With no explicit values, None is 0 and ExplodeWall is 26; an uninitialised ExitCodes
		/// field equals None.
		/// </summary>
		internal enum ExitCodes
		{
			None,
			AdjustView,
			PickElement,
			Configuration,
			AnalyseAreas,
			ChooseCategory,
			Changed,
			AnalyseQuantities,
			ConfigureGrouping,
			InsertComponents,
			RoomNumbering,
			SpaceNumbering,
			SetAreaName,
			SetAreaNumber,
			BackToEnergy,
			CalculateThermalLossParameters,
			Loading,
			ReplaceWindowWithWindow,
			ReplaceCurtWallWithWindow,
			ReplaceDoorWithDoor,
			ModifyWindowAssembly,
			ModifyDoorAssembly,
			AddWindowToCurtainWall,
			ResizeAssemblyByWindow,
			ResizeWindowByAssembly,
			DataInit,
			ExplodeWall
		}

        /// <summary>
        /// Declared public, but reachable no further than the internal enclosing class allows.
        /// </summary>
        public enum WorkMode
		{
			Normal,
			FromAnalyseEnergy,
			ModifyEnergy
		}

		/// <summary>
		/// Private, so only code inside this class can use it; its default is None (0).
		/// </summary>
		private enum ModificationModes
		{
			None,
			ChangeValues,
			ChangeMaterial,
			ChangeFamilyType,
			ChangeEnergyGroup
		}
		#endregion

	}
}
