using System.Runtime.CompilerServices;

// The remote file tests answer the internal file messages.
[assembly: InternalsVisibleTo("003_Aloha.Tests")]
