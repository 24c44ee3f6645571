// Placeholders (helpers m2b, m2c) for the members of the other partial files of Modify2CommonCommandsCntroller that
// .4.cs to .7.cs use, while those files are not built yet: the fields, constructor, InitController and transaction
// helpers of Modify2CommonCommandsCntroller.cs and CheckForTypeParameters of .3.cs. InitController only takes the
// browser, application, document and grid menu (no menu is built); the others do nothing. This file goes when those
// files are brought in.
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
        // Fields of Modify2CommonCommandsCntroller.cs.
        public ElementBrowserModify2 _elementBrowser;
        UIApplication _uiApp;
        Document _document;
        protected ToolStripMenuItem menuItemSetFramingLocationMark;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkStart;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkLocation;
        protected ToolStripMenuItem menuItemSetFramingLocationMarkEnd;
        protected ToolStripMenuItem menuItemWriteHandFlipOrientation;
        protected ToolStripMenuItem menuItemCalculateCoordinates;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByStartPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByMiddlePoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesSharedByEndPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByStartPoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByMiddlePoint;
        protected ToolStripMenuItem menuItemCalculateCoordinatesProjectByEndPoint;
        protected ToolStripMenuItem menuItemCalculateElevations;
        protected ToolStripMenuItem menuItemCalculateElevationsSharedTop;
        protected ToolStripMenuItem menuItemCalculateElevationsSharedBottom;
        protected ToolStripMenuItem menuItemCalculateElevationsProjectTop;
        protected ToolStripMenuItem menuItemCalculateElevationsProjectBottom;
        protected ToolStripMenuItem menuItemCalculateElevationsLevelTop;
        protected ToolStripMenuItem menuItemCalculateElevationsLevelBottom;
        protected ContextMenuStrip GridContextMenu;
        protected bool isModlessForm = false;
        public Func<List<Element>, string, UIApplication, bool> ChangeValueCustomSubRoutine;
        public Func<List<Element>, string, bool> ChangeValueCustomSubRoutineCheckAvailability;

        public Modify2CommonCommandsCntroller(string groupingFile, string selectedParametersFile) : base(groupingFile, selectedParametersFile)
        {
        }

        /// <summary>The real class declares no constructor: this is the one it has.</summary>
        public Modify2CommonCommandsCntroller()
        {
        }

        /// <summary>Modify2CommonCommandsCntroller.cs holds the real one.</summary>
        public virtual void InitController(ref ElementBrowserModify2 elementBrowser)
        {
            _elementBrowser = elementBrowser;
            _uiApp = _elementBrowser.uiApp;
            _document = _elementBrowser.uiApp.ActiveUIDocument.Document;
            GridContextMenu = elementBrowser.bidBrowser.GridContextMenu;
            isModlessForm = !_elementBrowser.FindForm().Modal;
        }

        /// <summary>Modify2CommonCommandsCntroller.cs holds the real one.</summary>
        public void CommitModelessTransaction(bool rollBack = false)
        {
        }

        /// <summary>Modify2CommonCommandsCntroller.cs holds the real one.</summary>
        public void StartTransactionForModeless(string transactionName)
        {
        }

        /// <summary>Modify2CommonCommandsCntroller.cs holds the real one.</summary>
        public void menuItemChangeTypeParameterValue_Click(object sender, EventArgs e)
        {
        }

        /// <summary>Modify2CommonCommandsCntroller.3.cs holds the real one.</summary>
        private bool CheckForTypeParameters(UIApplication uiApp)
        {
            return false;
        }



    }
}
