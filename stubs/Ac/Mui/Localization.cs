// Stand-in for the maker's localization library (Ac.Mui): texts are looked up in the string tables that the
// program's assemblies embed (resources whose name ends in "MuiResource"), in the current language; a key with no
// text gives the caller's default.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Ac.Mui
{
    public static class Localization
    {
        private static readonly Dictionary<Assembly, List<ResourceManager>> _tables = new Dictionary<Assembly, List<ResourceManager>>();

        /// <summary>The language of the texts, as a culture name ("en-US", "pl-PL"...).</summary>
        public static string Language { get; set; } = "en-US";

        private static IEnumerable<ResourceManager> Tables(Assembly assembly)
        {
            lock (_tables)
            {
                if (!_tables.TryGetValue(assembly, out var list))
                {
                    list = new List<ResourceManager>();
                    try
                    {
                        foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith("MuiResource.resources")))
                            list.Add(new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly));
                    }
                    catch (NotSupportedException) { }
                    _tables[assembly] = list;
                }
                return list;
            }
        }

        private static string Find(IEnumerable<Assembly> assemblies, string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            CultureInfo culture;
            try { culture = CultureInfo.GetCultureInfo(Language); } catch (CultureNotFoundException) { culture = CultureInfo.InvariantCulture; }
            foreach (var a in assemblies)
                foreach (var t in Tables(a))
                {
                    try
                    {
                        var s = t.GetString(key, culture);
                        if (s != null) return s;
                    }
                    catch (MissingManifestResourceException) { }
                }
            return null;
        }

        private static IEnumerable<Assembly> ProgramAssemblies() =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.GlobalAssemblyCache);

        public static string GetString(string key) => Find(ProgramAssemblies(), key) ?? key;

        public static string GetString(string key, string defaultValue) => Find(ProgramAssemblies(), key) ?? defaultValue;

        public static string GetString(string key, object[] args)
        {
            var text = GetString(key);
            try { return args == null || args.Length == 0 ? text : string.Format(text, args); }
            catch (FormatException) { return text; }
        }

        /// <summary>A key with no text gives the default (the key when there is none), or throws when throwIfMissing.</summary>
        public static string GetString(Assembly assembly, string key, string defaultValue, object[] args, bool throwIfMissing, bool markMissing)
        {
            var text = Find(new[] { assembly }, key);
            if (text == null && throwIfMissing) throw new MissingManifestResourceException("No text for " + key);
            text = text ?? (string.IsNullOrEmpty(defaultValue) ? key : defaultValue);
            try { return args == null || args.Length == 0 ? text : string.Format(text, args); }
            catch (FormatException) { return text; }
        }

        /// <summary>Sets a control's text, and its children's, from the table: key "Form.Control", then "Control".</summary>
        public static void SetControlsText(Control control)
        {
            if (control == null) return;
            SetControlText(control);
            foreach (Control child in control.Controls) SetControlsText(child);
        }

        public static void SetControlText(Control control)
        {
            if (control == null || string.IsNullOrEmpty(control.Name)) return;
            var form = control.FindForm();
            var text = (form != null && form != control ? Find(ProgramAssemblies(), form.Name + "." + control.Name) : null)
                       ?? Find(ProgramAssemblies(), control.Name);
            if (text != null) control.Text = text;
        }
    }
}

namespace Ac.Mui.Utils
{
    public static class Culture
    {
        private static readonly CultureInfo _original = CultureInfo.CurrentUICulture;

        /// <summary>Puts the thread's UI culture back to the one the process started with.</summary>
        public static void ResetCurrentCultureToOriginal()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = _original;
        }
    }
}
