using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;

namespace MilaTix.Wpf.Extensions.Converters
{
    /// <summary>
    /// Gives the members of an enum with translated texts, for a list control (DisplayMemberPath
    /// "Description", SelectedValuePath "Value"). The text of a member is looked up by the key
    /// "{EnumName}_{Member}", with its Description attribute (or its name) as the default.
    /// </summary>
    public class TranslatedEnumerationExtension : MarkupExtension
    {
        private readonly Type _enumType;
        private readonly Func<string, string, string> _translate;
        private readonly bool _orderByDescription;

        public TranslatedEnumerationExtension(Type enumType, Func<string, string, string> translate, bool orderByDescription)
        {
            if (enumType == null || !enumType.IsEnum) throw new ArgumentException("An enum type is needed.", nameof(enumType));
            _enumType = enumType;
            _translate = translate;
            _orderByDescription = orderByDescription;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var members = _enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => new EnumerationMember
                {
                    Value = f.GetValue(null),
                    Description = Translate(f)
                });
            if (_orderByDescription) members = members.OrderBy(m => m.Description);
            return members.ToArray();
        }

        private string Translate(FieldInfo field)
        {
            var defaultText = field.GetCustomAttribute<DescriptionAttribute>()?.Description ?? field.Name;
            return _translate == null ? defaultText : _translate(_enumType.Name + "_" + field.Name, defaultText);
        }

        public class EnumerationMember
        {
            public string Description { get; set; }
            public object Value { get; set; }
        }
    }
}
