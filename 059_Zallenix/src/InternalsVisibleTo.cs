using System.Runtime.CompilerServices;

// The tests reach the loyalty client's services, settings and check storage.
[assembly: InternalsVisibleTo("059_Zallenix.Tests")]
