// Stands in for the vendor framework library: finds the app's customised subclass of a framework class.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Com.Evletro.Common.Util
{
    /// <summary>
    /// For a framework class X the app's class is the concrete class named "&lt;upper-case prefix&gt;X" in a loaded
    /// non-framework assembly that derives from X (e.g. RALSATOTripView for TripView); without one, X itself.
    /// </summary>
    public static class InstanceResolver
    {
        private static readonly ConcurrentDictionary<string, Type> _cache = new ConcurrentDictionary<string, Type>();

        public static Type Resolve(Type baseType, string name = null)
        {
            name = name ?? baseType.Name;
            return _cache.GetOrAdd(baseType.FullName + "|" + name, _ =>
            {
                var pattern = new Regex("^[A-Z]+" + Regex.Escape(name) + "$");
                Type found = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => !a.IsDynamic && !IsFrameworkAssembly(a))
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .FirstOrDefault(t => !t.IsAbstract && baseType.IsAssignableFrom(t) && pattern.IsMatch(t.Name));
                return found ?? baseType;
            });
        }

        public static object Create(Type baseType, string name, params object[] args)
        {
            return Activator.CreateInstance(Resolve(baseType, name), args);
        }

        public static T Create<T>(params object[] args)
        {
            return (T)Create(typeof(T), null, args);
        }

        private static bool IsFrameworkAssembly(Assembly assembly)
        {
            string name = assembly.GetName().Name;
            return name.StartsWith("Evletro.") || name.StartsWith("System") || name.StartsWith("Microsoft")
                || name.StartsWith("Xamarin") || name.StartsWith("xunit") || name == "netstandard" || name == "mscorlib";
        }
    }
}
