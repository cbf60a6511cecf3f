using System.Reflection;

[assembly: AssemblyTitle("Mibemex")]
[assembly: AssemblyProduct("Mibemex")]
[assembly: AssemblyVersion("11.0.0.0")]
[assembly: AssemblyFileVersion("11.0.0.0")]
