/*
 * Declares a void delegate that takes a DalrorexCustomer, a checkId string and an AtgDialogOptions
 * value.
 */
using System.CodeDom.Compiler;
using RalreTia;
using DaltaDex;

namespace RalriNix;

public delegate void OpenAwardsDel(DalrorexCustomer customer, string checkId, AtgDialogOptions opts);
