/*
 * Supplies printed message lines as string lists: header and footer pairs for normal,
 * accrual-limit and chit output, and offline lines from a method.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CheckoutMessages;

namespace App.AccrualMessages
{
    internal interface IAccrualMessages
    {
        IList<string> AccrualLimitReachedFooter { get; }
        IList<string> AccrualLimitReachedHeader { get; }
        IList<string> ChitFooter { get; }
        IList<string> ChitHeader { get; }
        IList<string> Footer { get; }
        IList<string> GetOfflineMessage();
        IList<string> Header { get; }
    }
}
