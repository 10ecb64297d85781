using System.Runtime.CompilerServices;

// The tests reach the plug-in, its loyalty client and its configuration check.
[assembly: InternalsVisibleTo("079_DrariRio.Tests")]
