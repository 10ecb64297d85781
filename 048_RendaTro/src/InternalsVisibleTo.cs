using System.Runtime.CompilerServices;

// The tests reach the order point server handler's senders and the online order handler.
[assembly: InternalsVisibleTo("048_RendaTro.Tests")]
[assembly: InternalsVisibleTo("019_DraneLor.Tests")]
