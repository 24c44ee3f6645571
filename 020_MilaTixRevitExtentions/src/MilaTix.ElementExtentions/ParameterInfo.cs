using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MilaTix.ElementExtentions
{
    /// <summary>A parameter as the screens keep it (by name; saved with the selected parameters).</summary>
    public class ParameterInfo
    {
        public ParameterInfo() { }

        public ParameterInfo(Parameter parameter)
        {
            P = parameter;
            Name = parameter.Definition.Name;
            StorageType = parameter.StorageType;
            IsReadOnly = parameter.IsReadOnly;
            ParameterId = parameter.Id.Value;
            IsShared = parameter.IsShared;
            Instance = !(parameter.Element is ElementType);
            BuiltinParam = (parameter.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
        }

        /// <summary>isInstance: the parameter is the element's own (not its type's).</summary>
        public ParameterInfo(Parameter parameter, bool isInstance) : this(parameter)
        {
            Instance = isInstance;
        }

        public ParameterInfo(string name, StorageType storageType)
        {
            Name = name;
            StorageType = storageType;
        }

        /// <summary>A grid column offered in a column chooser (groupName: the chooser's group, one for all columns).</summary>
        public ParameterInfo(string name, bool isReadOnly, string groupName, string mlCode)
        {
            Name = name;
            IsReadOnly = isReadOnly;
            this.mlCode = mlCode;
        }

        public string Name { get; set; }
        public StorageType StorageType { get; set; }
        public bool IsReadOnly { get; set; }
        public string Value { get; set; }
        public double ApiValueDouble { get; set; }
        [XmlIgnore] public Parameter P { get; set; }
        /// <summary>The text key of the column's caption, for the columns the program names itself.</summary>
        public string mlCode { get; set; }
        public long ParameterId { get; set; }
        public bool IsShared { get; set; }
        public bool Instance { get; set; } = true;
        public BuiltInParameter BuiltinParam { get; set; } = BuiltInParameter.INVALID;
        /// <summary>A key of its own (a shared parameter's GUID, or a list entry's id); empty for a parameter known by name.</summary>
        public string Uid { get; set; } = string.Empty;
        /// <summary>True for an entry that stands for no parameter of the model (a command in a list of parameters).</summary>
        public bool Virtual { get; set; }
        /// <summary>The parameter's kind of value: its definition's, or the one given for a parameter yet to be created.</summary>
        [XmlIgnore] public ForgeTypeId ParameterType { get => P?.Definition.GetDataType() ?? _parameterType; set => _parameterType = value; }
        private ForgeTypeId _parameterType;
        /// <summary>The group a parameter yet to be created is shown in.</summary>
        [XmlIgnore] public ForgeTypeId ParameterGroup { get; set; }

        /// <summary>True for a parameter the host itself defines (a negative id).</summary>
        [XmlIgnore] public bool IsBuiltinParameter => ParameterId < 0;

        /// <summary>The name the table's column of the parameter has.</summary>
        public static string GetParameterInfoName(ParameterInfo info) => info?.Name;

        /// <summary>The parameter as a definition to create: its name, kind and whether it is an instance parameter.</summary>
        public static explicit operator ParameterInfoBase(ParameterInfo info) =>
            info == null ? null : new ParameterInfoBase { Name = info.Name, ParameterType = info.ParameterType, Instance = info.Instance };

        public static ParameterInfo GetMarkParameterInfo()
        {
            return new ParameterInfo { Name = "Mark", StorageType = StorageType.String };
        }

        public static Parameter GetParameter(Element element, ParameterInfo info) =>
            info == null ? null : MilaTix.ElementUtils.ParameterUtilsAc.GetParameter_InstanceOrType(element, info.Name);

        public override string ToString()
        {
            return Name;
        }

        /// <summary>The element type's column ("Type").</summary>
        /// <summary>
        /// The shared parameters the document binds to the category (by its id) with the data type, whether or not
        /// an element of the category exists; instanceBindingsOnly leaves out those bound to types.
        /// </summary>
        public static List<ParameterInfo> GetSharedParametersAsParameterInfo(Document document, long categoryId, ForgeTypeId parameterType, bool instanceBindingsOnly)
        {
            var result = new List<ParameterInfo>();
            DefinitionBindingMapIterator it = document.ParameterBindings.ForwardIterator();
            while (it.MoveNext())
            {
                var binding = it.Current as ElementBinding;
                var definition = it.Key as ExternalDefinition;
                if (definition == null || binding == null || (instanceBindingsOnly && !(binding is InstanceBinding))
                    || definition.GetDataType() != parameterType || !binding.Categories.Cast<Category>().Any(c => c.Id.Value == categoryId))
                    continue;
                result.Add(new ParameterInfo(definition.Name, parameterType == SpecTypeId.String.Text ? StorageType.String
                    : parameterType == SpecTypeId.Boolean.YesNo ? StorageType.Integer : parameterType == SpecTypeId.Reference.Material ? StorageType.ElementId : StorageType.Double)
                {
                    IsShared = true,
                    Uid = definition.GUID.ToString(),
                    Instance = binding is InstanceBinding
                });
            }
            return result;
        }

        public static ParameterInfo GetTypeParameterInfo()
        {
            return new ParameterInfo("Type", StorageType.ElementId) { mlCode = "globalCaptionType", BuiltinParam = BuiltInParameter.ELEM_TYPE_PARAM, ParameterId = (long)BuiltInParameter.ELEM_TYPE_PARAM };
        }

        /// <summary>A space's zone name.</summary>
        public static ParameterInfo GetZoneNameParameterInfo()
        {
            return new ParameterInfo("Zone", StorageType.String) { BuiltinParam = BuiltInParameter.SPACE_ASSOC_ZONE_NAME, ParameterId = (long)BuiltInParameter.SPACE_ASSOC_ZONE_NAME, IsReadOnly = true };
        }

        /// <summary>The parameters of the elements (with their types' when asked), one per name, by name.</summary>
        public static List<ParameterInfo> ExtractParametersFromElements(List<Element> elements, bool withType)
        {
            var all = new Dictionary<string, ParameterInfo>();
            foreach (var e in elements)
                foreach (var p in Read(e, withType))
                    if (!all.ContainsKey(p.Definition.Name)) all[p.Definition.Name] = new ParameterInfo(p);
            return all.Values.OrderBy(p => p.Name).ToList();
        }

        /// <summary>The parameters every one of the elements has.</summary>
        public static List<ParameterInfo> ExtractCommonParametersFromElements(List<Element> elements, bool withType)
        {
            var all = ExtractParametersFromElements(elements, withType);
            return all.Where(pi => elements.All(e => Read(e, withType).Any(p => p.Definition.Name == pi.Name))).ToList();
        }

        /// <summary>A type's parameters (and its instances' when asked for) as a family type offers them.</summary>
        public static List<ParameterInfo> ExtractParametersFromSymbol(Document document, FamilySymbol symbol, bool withInstance, bool withType)
        {
            var list = new List<Element>();
            if (withType) list.Add(symbol);
            if (withInstance)
                list.AddRange(new FilteredElementCollector(document).WhereElementIsNotElementType().Where(e => e.GetTypeId() == symbol.Id).Take(1));
            return ExtractParametersFromElements(list, false);
        }

        /// <summary>The values of the named parameters of an element, to put back after its type is changed.</summary>
        public static List<ParameterInfo> SaveParameters(Element element, List<ParameterInfo> parameters)
        {
            var saved = new List<ParameterInfo>();
            foreach (var pi in parameters)
            {
                var p = element.LookupParameter(pi.Name);
                if (p == null || p.IsReadOnly) continue;
                saved.Add(new ParameterInfo(p) { Value = p.StorageType == StorageType.ElementId ? p.AsElementId().Value.ToString() : MilaTix.ElementUtils.ParameterUtilsAc.GetParameterValueString(p), ApiValueDouble = p.AsDouble() });
            }
            return saved;
        }

        public static void RestoreParameters(Element element, List<ParameterInfo> saved)
        {
            foreach (var pi in saved)
            {
                var p = element.LookupParameter(pi.Name);
                if (p == null || p.IsReadOnly || pi.Value == null) continue;
                if (p.StorageType == StorageType.Double) p.Set(pi.ApiValueDouble);
                else MilaTix.ElementUtils.ParameterUtilsAc.SetParameterValueNonApi(element.Document, p, pi.Value);
            }
        }

        /// <summary>The storage of a parameter as the elements hold it; String when none has it.</summary>
        public static StorageType GetStorageType(List<ElementInfoCS> elements, string parameterName)
        {
            foreach (var e in elements)
            {
                var p = e.Element.LookupParameter(parameterName);
                if (p != null) return p.StorageType;
            }
            return StorageType.String;
        }

        /// <summary>The same for the parameter of the info.</summary>
        public static StorageType GetStorageType(List<ElementInfoCS> elements, ParameterInfo info) => GetStorageType(elements, info.Name);

        /// <summary>The parameter ids of the named fields, from the given infos.</summary>
        public static List<ElementId> GetFieldsParametrIds(List<string> fields, List<ParameterInfo> groupInfos, List<ParameterInfo> selected, Dictionary<string, ParameterInfo> all)
        {
            var infos = groupInfos.Concat(selected ?? new List<ParameterInfo>()).Concat(all?.Values ?? Enumerable.Empty<ParameterInfo>()).ToList();
            return fields.Select(f => infos.FirstOrDefault(i => i.Name == f))
                .Where(i => i != null && i.ParameterId != 0).Select(i => new ElementId(i.ParameterId)).ToList();
        }

        private static IEnumerable<Parameter> Read(Element e, bool withType)
        {
            foreach (Parameter p in e.Parameters) yield return p;
            if (withType && e.Document?.GetElement(e.GetTypeId()) is ElementType t)
                foreach (Parameter p in t.Parameters) yield return p;
        }

    }
}
