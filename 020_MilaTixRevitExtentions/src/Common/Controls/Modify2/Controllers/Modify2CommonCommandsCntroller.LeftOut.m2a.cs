// Placeholders for the methods of Modify2CommonCommandsCntroller.4.cs to .7.cs that the built partial files
// (Modify2CommonCommandsCntroller.cs, .2.cs, .3.cs) call. Those files are brought in by other work; each
// placeholder does nothing (or answers "no") and goes when the file named beside it is built.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MilaTix.Revit.Extentions.Common.Interfaces;

namespace MilaTix.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    public partial class Modify2CommonCommandsCntroller : ElementInfoControlerModify2, IModifyElementsController2
    {
        // Modify2CommonCommandsCntroller.4.cs
        public bool IsElementsOfSingleCategory(List<Element> elements, out ElementId singleCategoryId) { singleCategoryId = null; return false; }
        private bool SetReplaceTypeVisible(List<Element> selectedElements, UIApplication uiApp) { return false; }
        private bool SetChangeTypeVisible(List<Element> selectedElements, UIApplication uiApp) { return false; }
        private bool SetAllowDisallowWallJoinsEndMenu(List<Element> elements, UIApplication uiApp) { return false; }
        private bool SetReplaceCurtainWallWithWindow(List<Element> selectedElements, UIApplication uiApp) { return false; }
        public void menuItemShowRoomDataLessWall_Click(object sender, EventArgs e) { }
        public void menuItemShowRoomsDataByCeilingHeight_Click(object sender, EventArgs e) { }
        private bool SetMenuItemSetZone(UIApplication uiApp) { return false; }
        private void menuItemCalculateAreas_Click(object sender, EventArgs e) { }
        private void menuItemSortMark_Click(object sender, EventArgs e) { }
        private void SetSetFramingLocationMarkMenu(bool visible) { }
        private void InitalizeSetFramingLocationMarkMenuItem(int index) { }
        private void menuItemChangeValue_Click(object sender, EventArgs e) { }

        // Modify2CommonCommandsCntroller.5.cs
        bool Check4ChangeTypeParametersVisible(List<Element> selectedElements, string parameterNames) { return false; }
        bool Check4Material(Element oElement) { return false; }
        string ChangeMaterial(Element element, DataGridViewColumn dataGridViewColumn, List<Element> elementsToChange) { return null; }
        private void menuItemReplaceType_Click(object sender, EventArgs e) { }
        private void menuItemChangeType_Click(object sender, EventArgs e) { }
        private void menuItemWriteHandFlipOrientation_Click(object sender, EventArgs e) { }
        private void menuItemCalculateOrientation_Click(object sender, EventArgs e) { }
        private void menuItemSetSwingDirection_Click(object sender, EventArgs e) { }

        // Modify2CommonCommandsCntroller.6.cs
        public void InitalizeCalculateCoordinatesMenuItem(int index) { }
        public void InitalizeCalculateElevationsMenuItem(int index) { }
        private void menuItemCopyHostElementMark_Click(object sender, EventArgs e) { }
        private void SetRecalculateSharedCoordinatesMenu(bool visible) { }
        private void SetCalculateElevationsMenu(bool visible) { }

        // Modify2CommonCommandsCntroller.7.cs
        private void ReplaceWindowClick(object sender, EventArgs e) { }
        public bool SetReplaceWindowVisible(List<Element> selectedElements, UIApplication uiApp) { return false; }
        public bool SetReplaceDoorVisible(List<Element> selectedElements, UIApplication uiApp) { return false; }
        private void ReplaceDoorClick(object sender, EventArgs e) { }
        private void ReplaceCurtainWallClick(object sender, EventArgs e) { }
    }
}
