using System.Collections.Generic;
using Autodesk.Revit.DB;
using MilaTix.ElementUtils;

namespace MilaTix.Revit.Extentions
{
    /// <summary>A parameter's value read from a family instance, to be written back by name after its type is changed.</summary>
    public class ParameterInformation
    {
        public ParameterInformation(Parameter parameter)
        {
            Name = parameter.Definition.Name;
            StorageType = parameter.StorageType;
            switch (StorageType)
            {
                case StorageType.Double: Value = parameter.AsDouble(); break;
                case StorageType.Integer: Value = parameter.AsInteger(); break;
                case StorageType.ElementId: Value = parameter.AsElementId(); break;
                default: Value = parameter.AsString(); break;
            }
        }

        public string Name { get; }
        public StorageType StorageType { get; }
        public object Value { get; }

        /// <summary>A writable parameter with a value.</summary>
        public static bool IsValidParameterForCopying(Parameter parameter) =>
            parameter != null && !parameter.IsReadOnly && parameter.StorageType != StorageType.None && parameter.HasValue;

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

        /// <summary>Writes each value back by name; a name missing or refused on the new type is skipped.</summary>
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

        /// <summary>Writes the value into the instance's parameter of that name (and storage); false when it can't.</summary>
        public bool RestoreParameterByName(FamilyInstance familyInstance)
        {
            var parameter = familyInstance.LookupParameter(Name);
            if (parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType) return false;
            return ParameterUtilsAc.SetParameterValue(parameter, Value);
        }
    }
}
