// The bid data grid's type-change commands (UcBidData.TypeChanges.cs) name this namespace (the MEP instances' modifications);
// none of its classes is used yet.
namespace MilaTix.Revit.Extentions.BIDModifications.ModifyMechanicalAndElectricalMepInstances
{
}
