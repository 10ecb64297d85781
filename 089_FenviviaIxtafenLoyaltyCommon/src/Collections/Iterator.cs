/*
 * Wraps an enumerator so it can be used where an IEnumerable is expected, such as in foreach. The
 * generic and non-generic forms both return the same stored enumerator on every call, and an
 * enumerable is asked for its enumerator once, at construction.
 */
using System.Collections;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    public class Iterator<T> : IEnumerable<T>
    {
        private IEnumerator<T> _iterator;
        public Iterator(IEnumerator<T> enumerator)
        {

            _iterator = enumerator;
        }
        public Iterator(IEnumerable<T> enumerable)
        {
            _iterator = enumerable.GetEnumerator();
        }
        public IEnumerator<T> GetEnumerator()
        {
            // The same instance is returned every time and is never reset, so a second foreach
            // resumes where the first one stopped.
            return _iterator;
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _iterator;
        }
    }

    public class Iterator : IEnumerable
    {
        private IEnumerator _iterator;
        public Iterator(IEnumerator iter)
        {
            _iterator = iter;
        }
        public Iterator(IEnumerable enumerable)
        {
            _iterator = enumerable.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _iterator;
        }
    }
}
