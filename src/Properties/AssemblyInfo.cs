using System.Reflection;

[assembly: AssemblyTitle("Pocket_Seller")]
[assembly: AssemblyProduct("Pocket_Seller")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
