/*
 * Declares a void delegate that takes two strings; swapping checkId and cardNumber still compiles.
 */
using System.CodeDom.Compiler;

namespace RalriNix;

public delegate void RedeemFreeParkingDel(string checkId, string cardNumber);
