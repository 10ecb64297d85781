/*
 * Declares a void delegate type with no parameters, so any argument-free method fits.
 */
using System.CodeDom.Compiler;

namespace RalriNix;

public delegate void NewAccountSelectionDel();
