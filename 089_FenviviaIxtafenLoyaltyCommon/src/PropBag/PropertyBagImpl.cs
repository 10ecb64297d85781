/*
 * Keeps named values in a dictionary keyed by name, each wrapped in a PropertyBagEntry that
 * carries the name, a numeric type code and the value. addProperty rejects nulls for most type
 * codes and, when the bag has a PropertyBagDefinition, checks the value's type and the
 * definition's rules before storing it. Readers fetch by name and report a missing name or a type
 * mismatch as a DataValidationException. validateProperties gathers such errors for many names
 * into one exception. Equals compares two bags key by key and descends into arrays of nested bags.
 */
using System; 
using System.Collections.Generic;
using System.Text; 
namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{ 
    public class PropertyBagImpl : PropertyBag, ReadOnlyPropertyBag 
    {          
        /// <summary>
        /// Plain holder with public fields and no checks, so the type code travels with each stored
        /// value.
        /// </summary>
        public class PropertyBagEntry
        {
            public string m_Name;
            public int m_Type;
            public Object m_Value;
            /// <summary>
            /// C_FMT_UNKNOWN (-1) marks an entry whose type has not been set yet.
            /// </summary>
            public PropertyBagEntry() { m_Type = PropertyBagDataTypes.C_FMT_UNKNOWN; } 
        }

        /// <summary>
        /// Values are typed as Object, but addProperty and setEntries only ever store
        /// PropertyBagEntry objects here. Every reader casts back to PropertyBagEntry on that
        /// basis.
        /// </summary>
        Dictionary<String, Object> m_Properties;
        /// <summary>
        /// When null, addProperty skips the type and definition checks and validate does nothing.
        /// </summary>
        private PropertyBagDefinition m_Definition; 
  
        public PropertyBagImpl(PropertyBagDefinition bagDef) {
            m_Properties = new Dictionary<String, Object>();
            m_Definition = bagDef; 
        } 
        
         public PropertyBagImpl()
         {
            m_Properties = new Dictionary<String, Object>();
            m_Definition = null;  
         }  
         /// <summary>
         /// Checks run in order: null against the type code, then the value's type against the
         /// code, then the definition's rules for the name. Only when all of them pass is the entry
         /// stored, so a failed add leaves any earlier value under that name in place.
         /// </summary>
         public void addProperty(String name, int dataType, Object value)   
        {
            if (value == null) {
                // Only DT_STRING, DT_TIME_OF_DAY, DT_TIME_EX and DT_DATE accept a null value; any
                // other code throws a validation exception with CODE_NULL_VALUE before the
                // definition is consulted.
                switch (dataType)
                {
                    case PropertyBag.DT_STRING:
                    case PropertyBag.DT_TIME_OF_DAY:
                    case PropertyBag.DT_TIME_EX:
                    case PropertyBag.DT_DATE:
                        break;
                    default:
                        DataValidationError dve = new DataValidationError(DataValidationError.CODE_NULL_VALUE, name, "Data type does not support null.");
                        DataValidationException dae = new DataValidationException();
                        dae.addError(dve);
                        throw dae;
                }
            }

            // Without a definition no type check happens, and any non-null value is accepted under
            // any type code.
            if (m_Definition != null) { 
                if (!(PropertyBagDefinition.validateType(value, dataType))) {
                    DataValidationError dve = new DataValidationError(DataValidationError.CODE_WRONG_DATA_TYPE, name, "Wrong data type given for field.  Expected");
                    DataValidationException dae = new DataValidationException();
                    dae.addError(dve);
                    throw dae;
                } 
                m_Definition.validate(name, value); 
            }
            
            PropertyBagEntry newEntry = new PropertyBagEntry(); 
            newEntry.m_Name = name; 
            newEntry.m_Type = dataType;
            newEntry.m_Value = value;
            // A second add under the same name overwrites the first. For example, adding "points"
            // twice keeps only the second entry, and the count stays at one.
            Object temp;
            if(m_Properties.TryGetValue(name, out temp))
                m_Properties[name] = newEntry;
            else
                m_Properties.Add(name, newEntry); 
        }

         public void addArray(String name, PropertyBag[] value)
         {
            addProperty(name, PropertyBag.DT_ARRAY, value);
         }

         /// <summary>
         /// A missing name throws through getProperty(name), and a stored null gives default(T).
         /// Otherwise Convert.ChangeType returns the value as is when it is already a T, and needs
         /// IConvertible to convert it otherwise. For example, a stored int 5 read as string gives
         /// "5".
         /// </summary>
         public override T getProperty<T>(String name)
         {
            var root = getProperty(name);
             if(root == null)
                 return default(T);
            return (T) Convert.ChangeType(root, typeof(T));
         }

        /// <summary>
        /// Checks the stored value against verifyDataType with the static
        /// PropertyBagDefinition.validateType, so the check works even when this bag has no
        /// definition.
        /// </summary>
        public Object getProperty(String name, int verifyDataType)  
        {
            if (!m_Properties.ContainsKey(name)) {
                DataValidationError dve = new DataValidationError(DataValidationError.CODE_INVALID_PROPERTY_NAME, name, "The property name supplied does not exist in the bag.");
                DataValidationException dae = new DataValidationException();
                dae.addError(dve);
                throw dae;
            }
            PropertyBagEntry entry = (PropertyBagEntry)m_Properties[name];  

            if (!PropertyBagDefinition.validateType(entry.m_Value, verifyDataType)) {
                DataValidationError dve = new DataValidationError(DataValidationError.CODE_WRONG_DATA_TYPE, name, "The value for the requested field does not match the desired data type."); 
                DataValidationException dae = new DataValidationException(); 
                dae.addError(dve); 
                throw dae;
            }
            return entry.m_Value; 
        }

        /// <summary>
        /// Returns the stored value with no type check. A missing name throws instead of returning
        /// null, while a name stored with a null value returns null.
        /// </summary>
        public override Object getProperty(String name) 
        {
            if (!m_Properties.ContainsKey(name)) {
               DataValidationError dve = new DataValidationError(DataValidationError.CODE_INVALID_PROPERTY_NAME, name, "The property name supplied does not exist in the bag.");
               DataValidationException dae = new DataValidationException();
               dae.addError(dve);
               throw dae;
            } 
            return ((PropertyBagEntry)m_Properties[name]).m_Value; 
        } 

        /// <summary>
        /// Runs the type-checking getProperty on each name and type pair and collects every failure
        /// into one exception, thrown after the loop. A missing-name error is reported as
        /// CODE_MISSING_REQUIRED_PROPERTY. Example: names {"a","b"} where a is absent and b holds
        /// the wrong type yield one exception holding a missing-required error for a and a
        /// wrong-type error for b.
        /// </summary>
        public void validateProperties(String[] names, int[] dataTypes) {
            // Arrays of different lengths throw before any name is checked.
            if (!(names.Length == dataTypes.Length)) 
                throw new IllegalStateException("Parallel arrays must be of the same length."); 
            DataValidationException dae = null; 
            for (int i=0; i<names.Length; i++) { 
                try { 
                    getProperty(names[i], dataTypes[i]);
                } catch (DataValidationException exp) { 
                    if (dae == null) { 
                        dae = new DataValidationException();
                    } 
                    foreach (Exception iter in exp.errorCollection()) { 
                        DataValidationError dve = (DataValidationError)iter;
                        if ((dve.getErrorCode() == DataValidationError.CODE_INVALID_PROPERTY_NAME) && (dve.getPropertyName().Equals(names[i]))) { 
                            dae.addError(new DataValidationError(DataValidationError.CODE_MISSING_REQUIRED_PROPERTY, names[i], "A required property was not found in the bag."));
                        } else { 
                            dae.addError(dve); 
                        } 
                    }
                }
            } 
            if (dae != null)
                throw dae; 
        }

      /// <summary>
      /// Returns the entry objects themselves in dictionary order, so changing a returned entry's
      /// fields changes this bag; only the array is new.
      /// </summary>
      public PropertyBagEntry[] getEntries()
         {
            int sz = this.m_Properties.Count;
            PropertyBagEntry[] retVal = new PropertyBagEntry[sz];
            int ctr = 0;
            foreach (KeyValuePair<String, Object> iter in m_Properties) {
                retVal[ctr++] = (PropertyBagEntry)iter.Value;
            }
            return (retVal); 
        }

     /// <summary>
     /// Clears the bag and refills it with no null or definition checks, keying each entry by its
     /// m_Name. Two entries with the same name make Dictionary.Add throw ArgumentException partway
     /// through, after the clear has already emptied the bag.
     /// </summary>
     public void setEntries(PropertyBagEntry[] entries)
         {
            m_Properties.Clear(); 
            for (int i=0; i<entries.Length; i++) { 
                m_Properties.Add(entries[i].m_Name, entries[i]); 
            }  
        }  
        
        /// <summary>
        /// Builds a new List holding the current keys; later adds to the bag do not change it.
        /// </summary>
        public override List<String> getPropertyKeyIterator() 
        { 
            var theKeys = new List<String>(); 
            foreach (KeyValuePair<String, Object> iter in m_Properties) 
            { 
                theKeys.Add(iter.Key);
            } 
            return theKeys;
        }

        /// <summary>
        /// A bag without a definition always passes.
        /// </summary>
        public void validate() {
            if (m_Definition != null) {
                m_Definition.validate(this);
            } 
        } 
        
      /// <summary>
      /// Walks this bag's keys against the other bag's, then compares counts, so together the two
      /// checks demand equal key sets. A key present here and missing there returns false.
      /// </summary>
      public override bool Equals (Object otherObject)
         {   
            if (! (otherObject is PropertyBagImpl)) { 
                return (false);
            }   
            PropertyBagImpl otherBag = (PropertyBagImpl)otherObject; 
            List<String> myKeys = getPropertyKeyIterator(); 
            List<String> otherKeys = new List<String>(); 
            foreach (String iter in getPropertyKeyIterator()) 
            {
                String thisKey = iter;
                otherKeys.Add(thisKey);
                PropertyBagEntry myEntry = (PropertyBagEntry)m_Properties[thisKey]; 
                Object myValue = myEntry.m_Value;  
                if (!otherBag.m_Properties.ContainsKey(thisKey)) { 
                    return (false);
                } 
                PropertyBagEntry otherEntry = (PropertyBagEntry)otherBag.m_Properties[thisKey]; 
                Object otherValue = null; 
                if (otherEntry != (null)) { 
                    otherValue = otherEntry.m_Value;
                } 
                if (myValue == (null) && otherValue == (null)) { 
                } 
                else if (false || myValue == (null) || otherValue == null) 
                {
                    // Two null values count as equal and fall through to the next key, while
                    // exactly one null makes the bags unequal.
                    return (false); 
                } 
                else if (otherEntry.m_Type == PropertyBag.DT_ARRAY 
                    && myEntry.m_Type == PropertyBag.DT_ARRAY) 
                {
                    // Array elements are compared pairwise with each nested bag's own Equals, so
                    // nesting is compared recursively. An element that is not a PropertyBagImpl
                    // throws IllegalStateException instead of returning false.
                    if (otherEntry.m_Value is Object[] && myEntry.m_Value is Object[]) 
                    {
                        Object[] otherObjectCollection = (Object[])otherEntry.m_Value;
                        Object[] myObjectCollection = (Object[])myEntry.m_Value; 
                        if (otherObjectCollection.Length != myObjectCollection.Length) 
                        {
                            return (false);
                        } 
                        for (int i=0; i<otherObjectCollection.Length; i++) { 
                            if ((!(otherObjectCollection[i] is PropertyBagImpl) 
                                || (!(myObjectCollection[i] is PropertyBagImpl))
                            )) {
                                throw new IllegalStateException("An item inside an array was not a PropertyBagImpl;"); 
                            } 
                            if (!otherObjectCollection[i].Equals(myObjectCollection[i])) {
                                return false; 
                            }
                        }                     
                    }
                    else { 
                        // DT_ARRAY entries that are not both Object arrays always compare unequal.
                        return false;
                    } 
                } 
                else { 
                    // Type codes are not compared here, only the values through their own Equals.
                    // So a boxed int 5 and a boxed long 5 differ, while equal values stored under
                    // different type codes match.
                    if (!myValue.Equals(otherValue)) { 
                        return false;
                      } 
                } 
            }
            // Example: a bag holding only a, compared with one holding a and b, passes the loop
            // because a matches, then returns false here since 1 differs from 2.
            if (m_Properties.Count != otherBag.m_Properties.Count) {
                otherKeys.Sort(); 
                return false;
            } 
            return true;
        }

     /// <summary>
     /// Null for a bag created with the parameterless constructor.
     /// </summary>
     public PropertyBagDefinition getBagDefinition()  
        {
            return (m_Definition); 
        } 

         /// <summary>
         /// Named toString, so calls to ToString do not reach it. It writes "(", then name=value
         /// and ",\n" for each entry, then ")"; a bag holding a=1 gives "(a=1,\n)". Each array
         /// element gets its own ",\n" before the entry's ",\n", and a null array element throws
         /// NullReferenceException.
         /// </summary>
         public String toString()
        {
            StringBuilder rep = new StringBuilder(); 
            rep.Append("(");
            if (m_Properties.Count > 0) { 
                foreach (KeyValuePair<String, Object> entry in m_Properties) { 
                    PropertyBagEntry bagEntry = (PropertyBagEntry)entry.Value; 
                    rep.Append(bagEntry.m_Name);
                        rep.Append("="); 
                    if (bagEntry.m_Value == (null)) { 
                        rep.Append("<null>"); 
                    } else if (bagEntry.m_Value is Object[]) { 
                        Object[] paramValues = (Object[])bagEntry.m_Value; 
                        for (int j=0; j<paramValues.Length; j++) { 
                            rep.Append(paramValues[j].ToString()); 
                            rep.Append(",\n"); 
                        } 
                    } else { 
                        rep.Append(bagEntry.m_Value.ToString()); 
                    } 
                    rep.Append(",\n"); 
                } 
            } 
            rep.Append(")"); 
            return rep.ToString();
        }
    }
}
