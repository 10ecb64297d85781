using System.Runtime.CompilerServices;

// The tests reach the coupon handler and the split-check coupon service.
[assembly: InternalsVisibleTo("081_Zallenix.Tests")]
