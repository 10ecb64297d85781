/*
 * Declares a void callback type whose only argument is a VoucherPrintArgs.
 */
using System.CodeDom.Compiler;

namespace RalriNix;

public delegate void MemberVoucherPrintDel(VoucherPrintArgs args);
