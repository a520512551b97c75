using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("MeldaLia")]
[assembly: AssemblyDescription("Camtasia Windows Updater Utilities")]
[assembly: AssemblyCompany("ObsaDex Corporation")]
[assembly: AssemblyProduct("ObsaDex Relay Updater")]
[assembly: AssemblyCopyright("Copyright © 2016 ObsaDex Corporation.  All rights reserved.")]
[assembly: AssemblyTrademark("ObsaDex®")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("2.0.5.0")]
[assembly: AssemblyFileVersion("2.0.5.0")]
[assembly: AssemblyInformationalVersion("2.0.5.0")]
