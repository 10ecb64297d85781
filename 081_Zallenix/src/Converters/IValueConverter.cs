/*
 * Supplies converter delegates to and from strings, typed only as Delegate.
 */
using System;

namespace Converters
{
    internal interface IValueConverter
    {
        Delegate GetToStringConverter();
        Delegate GetFromStringConverter();
    }
}
