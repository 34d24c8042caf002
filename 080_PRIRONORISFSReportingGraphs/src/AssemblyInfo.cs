using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyVersion("11.0.0.0")]
