/*
 * Declares a void delegate that takes a checkId string followed by a DalrorexCustomer.
 */
using System.CodeDom.Compiler;
using DaltaDex;

namespace RalriNix;

public delegate void SettleAwardDel(string checkId, DalrorexCustomer customer);
