/*
 * Captures what is needed to place a hosted instance again after its wall is deleted: its type,
 * point, level, flip states and each writable parameter value, keyed by parameter name with its
 * storage type. CopyTo writes those values onto a new instance, skipping parameters it lacks,
 * cannot write or stores another way, then flips it to match.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MilaTix.Revit.Extentions.ExplodeWall
{
    /// <summary>
    /// Snapshot of an instance hosted by a wall (window, door, generic model) that is placed again on one of the
    /// walls the host is split into: type, point, level, flips and the values of its editable parameters.
    /// </summary>
    public class FamilyInstanceInformation
    {
        public FamilyInstanceInformation(FamilyInstance instance)
        {
            Id = instance.Id;
            Symbol = instance.Symbol;
            // Null for an instance not located by a point; CommandRunner skips such snapshots.
            Point = (instance.Location as LocationPoint)?.Point;
            LevelId = instance.LevelId;
            FacingFlipped = instance.FacingFlipped;
            HandFlipped = instance.HandFlipped;
            ParameterValues = new Dictionary<string, Tuple<StorageType, object>>();
            foreach (Parameter parameter in instance.Parameters)
            {
                // Read-only or valueless parameters are skipped, as they cannot be written back.
                if (parameter.IsReadOnly || !parameter.HasValue)
                    continue;
                object value;
                switch (parameter.StorageType)
                {
                    case StorageType.Double: value = parameter.AsDouble(); break;
                    case StorageType.Integer: value = parameter.AsInteger(); break;
                    case StorageType.String: value = parameter.AsString(); break;
                    case StorageType.ElementId: value = parameter.AsElementId(); break;
                    // Storage types other than the four above have no value to keep, so no entry
                    // is made.
                    default: continue;
                }
                // Keyed by name, so of two parameters sharing a name only the last one read is
                // kept.
                ParameterValues[parameter.Definition.Name] = new Tuple<StorageType, object>(parameter.StorageType, value);
            }
        }

        public ElementId Id { get; }
        public FamilySymbol Symbol { get; }
        public XYZ Point { get; }
        public ElementId LevelId { get; }
        public bool FacingFlipped { get; }
        public bool HandFlipped { get; }
        public Dictionary<string, Tuple<StorageType, object>> ParameterValues { get; }

        /// <summary>Gives a new instance the editable parameter values and flips of the one this snapshot was taken of.</summary>
        public void CopyTo(FamilyInstance instance)
        {
            foreach (KeyValuePair<string, Tuple<StorageType, object>> value in ParameterValues)
            {
                Parameter parameter = instance.LookupParameter(value.Key);
                // The storage type must match the recorded one so that the cast below fits the
                // stored object.
                if (parameter == null || parameter.IsReadOnly || parameter.StorageType != value.Value.Item1)
                    continue;
                switch (value.Value.Item1)
                {
                    case StorageType.Double: parameter.Set((double)value.Value.Item2); break;
                    case StorageType.Integer: parameter.Set((int)value.Value.Item2); break;
                    case StorageType.String: parameter.Set((string)value.Value.Item2); break;
                    case StorageType.ElementId: parameter.Set((ElementId)value.Value.Item2); break;
                }
            }
            // Flips are compared rather than assigned, because flipFacing and flipHand toggle the
            // current state.
            if (instance.FacingFlipped != FacingFlipped)
                instance.flipFacing();
            if (instance.HandFlipped != HandFlipped)
                instance.flipHand();
        }
    }
}
