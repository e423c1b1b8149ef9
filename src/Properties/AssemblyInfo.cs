using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("AudioSync")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyProduct("AudioSync")]
[assembly: AssemblyCopyright("Welrano")]
[assembly: ComVisible(false)]
[assembly: NeutralResourcesLanguage("ja")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: AssemblyInformationalVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("AudioSync.Tests")]
