using System.IO;
using System.Runtime.CompilerServices;

namespace CalvoMex.Tests
{
    static class TempWorkingDirectory
    {
        /// <summary>
        /// Linux has no common Documents folder, so Settings paths are relative: the tests run in a fresh temp folder.
        /// </summary>
        [ModuleInitializer]
        internal static void Enter() => Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("CalvoMexTests").FullName);
    }
}
