// Placeholders (helper m2c) for the members of Modify2CommonCommandsCntroller.cs that .6.cs and .7.cs use, while that
// file is not built yet: its fields, InitController and the modeless transaction helpers. InitController only takes
// the browser, application, document and grid menu as the real one does first (no menu is built); the transaction
// helpers are the real ones. This file goes when Modify2CommonCommandsCntroller.cs is brought in.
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
        protected Autodesk.Revit.DB.Transaction _transaction;

        /// <summary>Modify2CommonCommandsCntroller.cs holds the real one (which also builds the grid menu).</summary>
        public virtual void InitController(ref ElementBrowserModify2 elementBrowser)
        {
            _elementBrowser = elementBrowser;
            _uiApp = _elementBrowser.uiApp;
            _document = _elementBrowser.uiApp.ActiveUIDocument.Document;
            GridContextMenu = elementBrowser.bidBrowser.GridContextMenu;
            isModlessForm = !_elementBrowser.FindForm().Modal;
        }

        /// <summary>As in Modify2CommonCommandsCntroller.cs.</summary>
        public void CommitModelessTransaction(bool rollBack = false)
        {
            if (isModlessForm)
            {
                try
                {
                    if (!rollBack)
                    {
                        _transaction.Commit();
                        return;
                    }
                    _transaction.RollBack();
                }
                catch { }
            }
        }

        /// <summary>As in Modify2CommonCommandsCntroller.cs.</summary>
        public void StartTransactionForModeless(string transactionName)
        {
            if (isModlessForm)
            {
                try
                {
                    _transaction = new Autodesk.Revit.DB.Transaction(_document, transactionName);
                    _transaction.Start();
                }
                catch { }
            }
        }
    }
}
