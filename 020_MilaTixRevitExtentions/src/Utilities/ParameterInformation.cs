using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.Extentions.Utilities
{
    /// <summary>
    /// A parameter's value kept by its name, to be written back to an element after its type changed (the type change
    /// can reset instance values).
    /// </summary>
    public class ParameterInformation
    {
        public string Name;
        public StorageType StorageType;
        public object Value;

        public ParameterInformation(Parameter parameter)
        {
            Name = parameter.Definition.Name;
            StorageType = parameter.StorageType;
            switch (StorageType)
            {
                case StorageType.Double: Value = parameter.AsDouble(); break;
                case StorageType.Integer: Value = parameter.AsInteger(); break;
                case StorageType.String: Value = parameter.AsString(); break;
                case StorageType.ElementId: Value = parameter.AsElementId(); break;
            }
        }

        /// <summary>Only a writable parameter holding a value can be copied.</summary>
        public static bool IsValidParameterForCopying(Parameter parameter)
        {
            return parameter != null && !parameter.IsReadOnly && parameter.StorageType != StorageType.None && parameter.HasValue;
        }

        /// <summary>The values of the named parameters (the instance's or its type's) that can be copied.</summary>
        public static List<ParameterInformation> SaveParameters(FamilyInstance familyInstance, List<string> neededParameters)
        {
            var parameters = new List<ParameterInformation>();
            foreach (var name in neededParameters)
            {
                var parameter = ParameterUtilsAc.GetParameter_InstanceOrType(familyInstance, name);
                if (IsValidParameterForCopying(parameter)) parameters.Add(new ParameterInformation(parameter));
            }
            return parameters;
        }

        /// <summary>Writes each value back by name; one missing or refused on the new type is skipped.</summary>
        public static void RestoreParameterByName(FamilyInstance familyInstance, List<ParameterInformation> parameters)
        {
            foreach (var parameter in parameters)
            {
                try
                {
                    parameter.RestoreParameterByName(familyInstance);
                }
                catch
                {
                }
            }
        }

        /// <summary>Writes the kept value to the instance's parameter of the same name and storage; throws when it has none.</summary>
        public void RestoreParameterByName(FamilyInstance familyInstance)
        {
            Parameter parameter = ParameterUtilsAc.GetParameter(familyInstance, Name);
            if (parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType)
            {
                throw new System.InvalidOperationException(Name);
            }
            switch (StorageType)
            {
                case StorageType.Double: parameter.Set((double)Value); break;
                case StorageType.Integer: parameter.Set((int)Value); break;
                case StorageType.String: parameter.Set((string)Value); break;
                case StorageType.ElementId: parameter.Set((ElementId)Value); break;
            }
        }
    }
}
