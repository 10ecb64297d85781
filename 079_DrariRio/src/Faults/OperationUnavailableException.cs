/*
 * Declares a separate InvalidOperationException subtype that marks a loyalty operation as
 * unavailable.
 */
using System;
namespace Faults
{
    class OperationUnavailableException : InvalidOperationException
    {
    }
}
