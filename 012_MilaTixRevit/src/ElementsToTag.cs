/*
 * Bundles a Revit view, the elements or linked elements to tag there, and the tagging settings in
 * one mutable holder.
 */
using Autodesk.Revit.DB;
using MilaTix.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using System.Collections.Generic;
using MilaTix.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;

class ElementsToTag
{
    public View View { get; set; }
    /// <summary>
    /// Starts null, since nothing here creates the list.
    /// </summary>
    public List<ElementOrLinkedElement> ElementsComb { get; set; }
    public TaggingConfiguration TagConfig { get; set; }
}
