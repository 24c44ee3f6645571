// Placeholders (helper m2c) for the members of Modify2CommonCommandsCntroller.cs that .6.cs and .7.cs use, while that
// file is not built yet: its fields, InitController and the modeless transaction helpers. InitController only takes
// the browser, application, document and grid menu as the real one does first (no menu is built); the transaction
// helpers do nothing. This file goes when Modify2CommonCommandsCntroller.cs is brought in.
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

        /// <summary>Modify2CommonCommandsCntroller.cs holds the real one (which also builds the grid menu).</summary>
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
    }
}
