/*
 * A collection of name-value string pairs that can be added to and enumerated.
 */
using System.Collections;
using System.Collections.Generic;

namespace HeaderCollections
{
    internal interface IHeaderCollection : IEnumerable<KeyValuePair<string, string>>, IEnumerable
    {
        void Add(string name, string value);
    }
}
