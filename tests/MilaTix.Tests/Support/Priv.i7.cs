/*
 * Reaches members of the forms under test whatever their access: each helper walks the object's
 * type and then each base type, takes the first field, property or method with the given name, and
 * throws this namespace's MissingMemberException when no type in the chain has it.
 */
using System.Reflection;

namespace MilaTix.Tests.Support
{
    /// <summary>Reads and calls the non-public members (designer fields, event handlers) of the forms under test.</summary>
    public static class Priv
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        /// <summary>
        /// At each level a field is tried before a property, and the value is cast to T, so a wrong
        /// T throws InvalidCastException.
        /// </summary>
        public static T Get<T>(object o, string name)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Flags);
                if (f != null) return (T)f.GetValue(o);
                var p = t.GetProperty(name, Flags);
                if (p != null) return (T)p.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name + "." + name);
        }

        public static void Set(object o, string name, object value)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Flags);
                if (f != null) { f.SetValue(o, value); return; }
                var p = t.GetProperty(name, Flags);
                if (p != null) { p.SetValue(o, value); return; }
            }
            throw new MissingMemberException(o.GetType().Name + "." + name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                // The method is found by name alone, so an overloaded name makes GetMethod throw
                // AmbiguousMatchException.
                var m = t.GetMethod(name, Flags);
                if (m != null)
                {
                    // The called method's own exception is rethrown with its stack trace, rather
                    // than wrapped in TargetInvocationException.
                    try { return m.Invoke(o, args); }
                    catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
                }
            }
            throw new MissingMemberException(o.GetType().Name + "." + name);
        }
    }

    /// <summary>
    /// Derives from System.Exception, not System.MissingMemberException, so only a catch of this
    /// type or of Exception takes it.
    /// </summary>
    public class MissingMemberException : System.Exception { public MissingMemberException(string m) : base(m) { } }
}
