/*
 * Enum markup extension whose display texts are looked up by key through
 * Ac.Mui.Localization.GetString, which is passed the supplied default.
 */
using MilaTix.Wpf.Extensions.Converters;
using System;

namespace MilaTix.Common.UI
{
    public class LocalizedEnum : TranslatedEnumerationExtension
    {
        public LocalizedEnum(Type enumType)
        : base(enumType, (key, defaultValue) => { return Ac.Mui.Localization.GetString(key, defaultValue); }, false)
        {

        }
    }
}
