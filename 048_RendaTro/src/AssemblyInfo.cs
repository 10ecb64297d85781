using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Stellen Sie die allgemeinen Informationen über ein Assembly über den folgenden 
// Satz von Attributen ein. Ändern Sie diese Attributwerte, um die Informationen zu ändern,
// die einem Assembly zugeordnet sind.
[assembly: AssemblyTitle("RendaTro")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("contoso.example")]
[assembly: AssemblyProduct("AlphaTGDT-System")]
[assembly: AssemblyCopyright("Copyright © Contoso GmbH 2012")]
[assembly: AssemblyTrademark("RendaTro")]
[assembly: AssemblyCulture("")]

// Durch Festlegen von ComVisible auf FALSE werden die Typen in diesem Assembly unsichtbar 
// für COM-Komponenten. Wenn Sie auf einen Typ in diesem Assembly von 
// COM zugreifen müssen, legen Sie das ComVisible-Attribut für diesen Typ auf "True" fest.
[assembly: ComVisible(false)]

// Die folgende GUID bestimmt die ID der Typbibliothek, wenn dieses Projekt für COM verfügbar gemacht wird
[assembly: Guid("53fb2197-e880-4322-a636-26a69deb47ba")]

// Versionsinformationen für ein Assembly bestehen aus den folgenden vier Werten:
//
//      Hauptversion
//      Nebenversion 
//      Buildnummer
//      Revision
//
[assembly: AssemblyVersion("14.5.26.327")]
