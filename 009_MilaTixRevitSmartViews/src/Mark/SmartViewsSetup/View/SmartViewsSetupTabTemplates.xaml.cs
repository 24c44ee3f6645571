/*
 * Declares an empty ResourceDictionary subclass whose only member is a parameterless constructor
 * that does nothing.
 */
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using MilaTix.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using MilaTix.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using System.Windows;
using System.Windows.Controls;

namespace MilaTix.Revit.SmartViews.Mark.SmartViewsSetup.View
{
    public class SmartViewsSetupTabTemplates : ResourceDictionary
    {
        public SmartViewsSetupTabTemplates()
        {
        }
    }
}
