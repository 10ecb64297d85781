using System.Runtime.CompilerServices;

// The tests reach the store configuration file and its card series check.
[assembly: InternalsVisibleTo("022_IxtaRo.Tests")]
