/*
 * Declares a parameterless delegate type that returns nothing, so handlers receive no data.
 */
using System.CodeDom.Compiler;

namespace RalriNix;

public delegate void OpenAwardCancelDel();
