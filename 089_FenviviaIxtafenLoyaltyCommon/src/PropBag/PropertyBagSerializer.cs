/*
 * Converts objects to PropertyBagImpl trees and back by reflecting over their public instance
 * properties. Outbound, ConvertToPropertyBag walks each property, picks a bag type tag from its
 * declared type in MapTypetoPropertyBagType, and recurses into nested classes and generic lists of
 * classes. Inbound, ConvertToObject builds the target, matches bag entries to properties by name,
 * and SetObjectProperty converts each value by its tag, recursing for nested bags and arrays. The
 * class keeps no state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;
using Fenvivia.Ixtafen.Loyalty.Common.Extensions;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// To serialize/deserialize business objects to/from the PropertyBag format in a generalized fashion.
    /// </summary>
    public class PropertyBagSerializer
    {
        /// <summary>
        /// A null object yields null, and an object with no public instance properties yields an
        /// empty bag.
        /// </summary>
        public PropertyBag ConvertToPropertyBag(Object obj)
        {
            if (obj == null)
                return null;
            if (GetPublicPropertyCount(obj) == 0)
                return new PropertyBagImpl();

            return ConvertObjectToBag(obj);
        }
        /// <summary>
        /// A null bag returns null, since default(T) is null for a class; a bag with no keys
        /// returns a new T with only its constructor defaults.
        /// </summary>
        public T ConvertToObject<T>(PropertyBagImpl bag) where T : class, new()
        {
            //Next line solves the dynamic instantiation problem 
            T returnObj = new T();

            if (bag == null)
                return default(T);
            if (bag.getPropertyKeyIterator().Count == 0)
                return returnObj;
            
            ConvertPropertyBagToObject(bag, returnObj);
            return returnObj;
        }
        /// <summary>
        /// Iterates the target's properties, not the bag, so bag entries with no matching property
        /// are ignored and properties missing from the bag keep their current values. Names match
        /// case-sensitively, and on duplicate names the first entry wins.
        /// </summary>
        private void ConvertPropertyBagToObject(PropertyBagImpl bag, object obj)
        {
            List<string> bagProperties = bag.getPropertyKeyIterator();
            PropertyBagImpl.PropertyBagEntry[] bagEntries = bag.getEntries();
            PropertyBagImpl.PropertyBagEntry curEntry;

            foreach (PropertyInfo prop in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!bagProperties.Contains(prop.Name))
                    continue;

                //Select first property in the bag entries that matches our current property compare.
                curEntry = bagEntries.Where(x => x.m_Name == prop.Name).First();
                SetObjectProperty(obj, prop, curEntry);
            }
        }
        /// <summary>
        /// Tags are checked in order and the first match decides; a tag not listed is assigned
        /// unchanged, and any SetValue failure there is rethrown naming the property.
        /// </summary>
        private void SetObjectProperty(Object obj, PropertyInfo prop, PropertyBagImpl.PropertyBagEntry entry)
        {
            //Some objects need special handling out of the box
            if (entry.m_Type == PropertyBag.DT_CURRENCY)
            {
                // DT_CURRENCY is read back as a Percent built from the stored number, mirroring
                // the outbound side, which stores Percent.Value under this tag.
                prop.SetValue(obj, new Percent(Convert.ToDouble(entry.m_Value)), null);
            }
            else if (entry.m_Type == PropertyBag.DT_TIME_EX)
            {
                // A DT_TIME_EX entry is expected to hold a TimeOfDay, rebuilt as a TimeEx from its
                // hour, minute and second.
                TimeOfDay timeEntry = (TimeOfDay)entry.m_Value;
                prop.SetValue(obj, new TimeEx(timeEntry.getHour(), timeEntry.getMinute(), timeEntry.getSecond()), null);
            }
            else if (entry.m_Type == PropertyBag.DT_PROPERTY_BAG)
            {
                // The nested property type needs a public parameterless constructor, and the entry
                // value must be a PropertyBagImpl.
                Object nestedObj = Activator.CreateInstance(prop.PropertyType);
                ConvertPropertyBagToObject((PropertyBagImpl)entry.m_Value, nestedObj);
                prop.SetValue(obj, nestedObj, null);
            }
            else if (entry.m_Type == PropertyBag.DT_ARRAY)
            {
                IList elements = ConvertPropertyBagArrayToGenericList(prop, entry);
                prop.SetValue(obj, elements, null);
            }
            else if (entry.m_Type == PropertyBag.DT_DOUBLE && prop.PropertyType == typeof(decimal))
            {
                // The outbound mapping tags decimal as DT_DOUBLE, so the double is converted back
                // to decimal here.
                prop.SetValue(obj, Convert.ToDecimal(entry.m_Value), null);
            }
            else if (entry.m_Type == PropertyBag.DT_UINT && prop.PropertyType == typeof(int))
            {
                // The outbound mapping tags int as DT_UINT, so the value is converted back with
                // Convert.ToInt32.
                prop.SetValue(obj, Convert.ToInt32(entry.m_Value), null);
            }
            else
            {
                try
                {
                    prop.SetValue(obj, entry.m_Value, null);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Error occurred converting field " + prop.Name, ex);
                }
            }
        }
        /// <summary>
        /// Accepts only a property typed List&lt;T&gt;, checked by type name. Each element is a new
        /// T filled from its bag; a value of any other type produces an empty list.
        /// </summary>
        private IList ConvertPropertyBagArrayToGenericList(PropertyInfo prop, PropertyBagImpl.PropertyBagEntry entry)
        {
            //We can only convert this to a List of a specific type, so test for that
            if (prop.PropertyType.UnderlyingSystemType.Name != "List`1")
                throw new Exception(String.Format("Property {0} must be defined as a generic List<> in order to accept an array of PropertyBag", prop.Name));

            //We can't dynamically instantitate a List<customObject> except through reflection.  So sad.
            Type[] typeArgs = { prop.PropertyType.GetGenericArguments()[0] };
            // A List of the property's element type is built through reflection so SetValue
            // receives the exact declared type.
            Type listType = typeof(List<>).MakeGenericType(typeArgs);
            IList list = (IList)Activator.CreateInstance(listType);

            //Ugly way to convert from array of PropertyBag to List of objects
            if (entry.m_Value is PropertyBag[])
            {
                foreach (PropertyBag bag in (PropertyBag[])entry.m_Value)
                {
                    Object childObj = Activator.CreateInstance(prop.PropertyType.GetGenericArguments()[0]);
                    ConvertPropertyBagToObject((PropertyBagImpl)bag, childObj);
                    list.Add(childObj);
                }
            }
            //Handle conversion from array of ReadOnlyPropertyBag to List of objects.
            else if (entry.m_Value is ReadOnlyPropertyBag[])
            {
                foreach (ReadOnlyPropertyBag bag in (ReadOnlyPropertyBag[])entry.m_Value)
                {
                    Object childObj = Activator.CreateInstance(prop.PropertyType.GetGenericArguments()[0]);
                    ConvertPropertyBagToObject((PropertyBagImpl)bag, childObj);
                    list.Add(childObj);
                }
            }

            return list;
        }
        /// <summary>
        /// Every public instance property of the object is added, so the bag mirrors the object's
        /// shape.
        /// </summary>
        private PropertyBag ConvertObjectToBag(Object obj)
        {
            //Bag that will represent our object
            PropertyBagImpl bag = new PropertyBagImpl();

            foreach (PropertyInfo prop in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                //Handle each property
                AddObjectPropertyToBag(obj, bag, prop);
            }

            return bag;
        }
        /// <summary>
        /// The tag comes from the declared property type, not the runtime value, so a property
        /// typed object is treated as a nested bag.
        /// </summary>
        private void AddObjectPropertyToBag(Object obj, PropertyBagImpl bag, PropertyInfo prop)
        {
            object value = prop.GetValue(obj, null);
            int propType = MapTypetoPropertyBagType(prop.PropertyType);

            //Special handling for particular types
            if (propType == PropertyBag.DT_TIME_EX)
            {
                // A TimeEx is stored by its Value.
                bag.addProperty(prop.Name, propType, ((TimeEx)value).Value);
            }
            else if (propType == PropertyBag.DT_CURRENCY)
            {
                bag.addProperty(prop.Name, propType, ((Percent)value).Value);
            }
            else if (propType == PropertyBag.DT_PROPERTY_BAG)
            {
                bag.addProperty(prop.Name, propType, ConvertObjectToBag(value));
            }
            else if (propType == PropertyBag.DT_ARRAY)
            {
                // Lists are added through addArray rather than addProperty.
                PropertyBag[] bagArray = ConvertGenericListToPropertyBagArray(value);
                bag.addArray(prop.Name, bagArray);
            }
            else
            {
                bag.addProperty(prop.Name, propType, value);
            }
        }
        /// <summary>
        /// Elements are converted in index order, so retVal[i] corresponds to list[i].
        /// </summary>
        private PropertyBag[] ConvertGenericListToPropertyBagArray(object propValue)
        {
            IList list = (IList)propValue;
            PropertyBag[] retVal = new PropertyBag[list.Count];

            //Ugly ugly ugly way to convert a list to a PropertyBag[] using typeless .NET operations
            for (int i = 0; i < list.Count; ++i)
            {
                retVal[i] = ConvertObjectToBag(list[i]);
            }

            return retVal;
        }
        /// <summary>
        /// int and uint both map to DT_UINT, double and decimal to DT_DOUBLE, long and ulong to
        /// DT_LONG. The list test comes before IsClass because List is itself a class. Example:
        /// List&lt;string&gt; fails the list test, then IsClass is true, so it maps to
        /// DT_PROPERTY_BAG.
        /// </summary>
        private int MapTypetoPropertyBagType(Type t)
        {
            //I wonder if there's a better whay to do this...
            if (t == typeof(int))
                return PropertyBag.DT_UINT;
            if (t == typeof(uint))
                return PropertyBag.DT_UINT;
            if (t == typeof(string))
                return PropertyBag.DT_STRING;
            if (t == typeof(bool))
                return PropertyBag.DT_BOOL;
            if (t == typeof(char))
                return PropertyBag.DT_CHAR;
            if (t == typeof(byte))
                return PropertyBag.DT_BYTE;
            if (t == typeof(DateTime))
                return PropertyBag.DT_DATE;
            if (t == typeof(double))
                return PropertyBag.DT_DOUBLE;
            if (t == typeof(decimal))
                return PropertyBag.DT_DOUBLE;
            if (t == typeof(Percent))
                return PropertyBag.DT_CURRENCY;
            if (t == typeof(float))
                return PropertyBag.DT_FLOAT;
            if (t == typeof(TimeOfDay))
                return PropertyBag.DT_TIME_OF_DAY;
            if (t == typeof(TimeEx))
                return PropertyBag.DT_TIME_EX;
            if (t == typeof(byte))
                return PropertyBag.DT_BYTE;
            if (t == typeof(long))
                return PropertyBag.DT_LONG;
            if (t == typeof(ulong))
                return PropertyBag.DT_LONG;
            if (IsGenericListOfObjects(t))
                return PropertyBag.DT_ARRAY;
            if (t.IsClass)
                return PropertyBag.DT_PROPERTY_BAG;

            // Structs not listed above reach this throw, for example int? or an enum.
            throw new Exception("Unable to map an object of type " + t.Name + " to a valid PropertyBag type");
        }
        /// <summary>
        /// Example: List&lt;int&gt; returns false because int is not a class; a List of a class
        /// type other than string returns true.
        /// </summary>
        private bool IsGenericListOfObjects(Type t)
        {
            //To determine if this is a generic list of NON-primiative objects... 
            if (t.UnderlyingSystemType.Name != "List`1")
                return false;

            //Hacky test for generic list.  Now test to make sure it is a genericlist of class
            Type objectType = t.GetGenericArguments()[0];

            if (objectType.IsClass == false)
                return false;

            //We don't support Lists of strings out of the box
            if (objectType == typeof(string))
                return false;

            return true;
        }
        private int GetPublicPropertyCount(object obj)
        {
            return obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Count();
        }
    }
}
