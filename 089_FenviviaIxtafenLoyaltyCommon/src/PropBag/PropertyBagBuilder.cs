using System;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// Builds a PropertyBagImpl tree from the parser's callbacks. A bag's context is the bag, an
    /// array's context is the list of its elements; a finished child is added to its outer context.
    /// </summary>
    public class PropertyBagBuilder : ParserListener
    {
        private PropertyBagImpl m_product;

        public object beginPropertyBag(string name, int numFields, object outerContext)
        {
            return new PropertyBagImpl();
        }

        public void endPropertyBag(object bagContext, string name, int numFields, object outerContext)
        {
            if (outerContext == null)
                m_product = (PropertyBagImpl)bagContext;
            else
                addToContext(name, PropertyBag.DT_PROPERTY_BAG, bagContext, outerContext);
        }

        public void onNamedValuePair(string name, byte dataType, object value, object context)
        {
            addToContext(name, dataType, value, context);
        }

        public object beginArray(string name, int numElements, object outerContext)
        {
            return new List<object>(numElements);
        }

        /// <summary>
        /// An array of bags becomes ReadOnlyPropertyBag[]; an array holding other values stays
        /// Object[].
        /// </summary>
        public void endArray(object arrayContext, string name, int numElements, object outerContext)
        {
            var elements = (List<object>)arrayContext;
            object[] array;
            if (elements.TrueForAll(x => x is ReadOnlyPropertyBag))
                array = elements.ConvertAll(x => (ReadOnlyPropertyBag)x).ToArray();
            else
                array = elements.ToArray();
            addToContext(name, PropertyBag.DT_ARRAY, array, outerContext);
        }

        public PropertyBag product()
        {
            return m_product;
        }

        private static void addToContext(string name, int dataType, object value, object context)
        {
            if (context is List<object>)
                ((List<object>)context).Add(value);
            else
                ((PropertyBagImpl)context).addProperty(name, dataType, value);
        }
    }
}
