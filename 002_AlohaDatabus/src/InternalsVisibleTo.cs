using System.Runtime.CompilerServices;

// The framing tests call the internal DatabusStandardFormatter.
[assembly: InternalsVisibleTo("002_AlohaDatabus.Tests")]
