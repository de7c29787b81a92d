using System.Reflection;

namespace CalvoMex.Utils
{
    public static class AssemblyNameParser
    {
        /// <summary>
        /// Simple name of the running program's assembly, e.g. "PellaRen".
        /// </summary>
        public static string GetAssemblyName()
            => (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name;
    }
}
