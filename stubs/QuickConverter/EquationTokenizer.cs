// Stands in for QuickConverter's EquationTokenizer: keeps the namespaces whose types converter expressions may name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace QuickConverter
{
    public static class EquationTokenizer
    {
        // Each namespace added, with the assembly it was taken from.
        private static readonly List<Tuple<string, Assembly>> namespaces = new List<Tuple<string, Assembly>>();

        public static void AddNamespace(Type type)
        {
            var entry = Tuple.Create(type.Namespace, type.Assembly);
            if (!namespaces.Contains(entry))
                namespaces.Add(entry);
        }
    }
}
