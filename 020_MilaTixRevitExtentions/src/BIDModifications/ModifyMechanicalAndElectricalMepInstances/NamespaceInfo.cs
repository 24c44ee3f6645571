// The bid data grid's type-change commands (UcBidData.8.cs) name this namespace (the MEP instances' modifications);
// none of its classes is used yet.
namespace MilaTix.Revit.Extentions.BIDModifications.ModifyMechanicalAndElectricalMepInstances
{
}
