/*
 * Declares a class with only an empty default constructor; it holds no state and defines no
 * behavior.
 */
using System.Windows.Forms;
using Ac.Mui;
using MilaTix.Revit.Extentions.BIDGUI.CommandsController;
using MilaTix.Revit.Extentions.BIDGUI.UserControls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;


namespace MilaTix.Revit.Extentions.BIDGUI.CommandManager
{
    public class ContextualMenu
    {
        public ContextualMenu()
        {

        }
    }
}
