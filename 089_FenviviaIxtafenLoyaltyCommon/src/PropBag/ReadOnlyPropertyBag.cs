using System;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// Read side of a property bag: values by name and the list of names.
    /// </summary>
    public interface ReadOnlyPropertyBag
    {
        Object getProperty(String name);
        T getProperty<T>(String name);
        List<String> getPropertyKeyIterator();
    }
}
