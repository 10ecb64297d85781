/*
 * Declares the PosForcedLogOut delegate, which takes no arguments and returns nothing.
 */
using System.CodeDom.Compiler;

namespace RalriNix;

public delegate void PosForcedLogOut();
