/*
 * Describes the fields a property bag may hold and checks bag values against that description.
 * Each field is a PropertyBagDefEntry keyed by name, built either by the typed add...Field helpers
 * or passed whole to addDefinitionEntry; required entries are also kept in a separate list that
 * addDefinitionEntry and makeFieldRequired maintain. Validation first checks a value's runtime
 * type against the field's C_FMT_ code, then its range or length, and gathers failures into one
 * DataValidationException. Nested bag fields carry their own definition, which is compared with
 * equals and validated through the nested bag.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    public class PropertyBagDefinition
    {  
        /// <summary>
        /// Maps each field name to its PropertyBagDefEntry. The keys are typed object but are
        /// always strings here, so they match by string value and case-sensitively.
        /// </summary>
        private Dictionary<object, object> m_Entries;
        /// <summary>
        /// Holds the entries with m_bRequired set, in the order they were marked;
        /// validate(PropertyBag) walks this list to report missing fields.
        /// </summary>
        private ArrayList m_RequiredFields;

        //---PBDefEntry---
        public class PropertyBagDefEntry
        {
            public string m_Name;
            public int m_DataType;
            /// <summary>
            /// Read only for TEXT fields, where it is the longest string length accepted.
            /// </summary>
            public int m_MaxLength;
            /// <summary>
            /// Inclusive low bound for CHAR, UBYTE, UINT and ULONG fields; m_WholeNumberHigh is the
            /// matching high bound.
            /// </summary>
            public long m_WholeNumberLow;
            public long m_WholeNumberHigh;
            /// <summary>
            /// Inclusive bounds for FLOAT, DOUBLE and PERCENT fields; FLOAT values are widened to
            /// double before they are compared with these.
            /// </summary>
            public double m_RealNumberLow;
            public double m_RealNumberHigh;
            /// <summary>
            /// Stored and compared by equals, but not read by the validation in this class.
            /// </summary>
            public int m_SpecialValidation;
            /// <summary>
            /// Set only for BAG fields; when it is null, a nested bag passes without any check of
            /// its structure.
            /// </summary>
            public PropertyBagDefinition m_BagDefinition;
            public bool m_bRequired;

            /// <summary>
            /// Starts as UNKNOWN and not required; the length and all range bounds start at zero,
            /// so an entry built by hand needs its limits set before it is added.
            /// </summary>
            public PropertyBagDefEntry()
            {
                m_DataType = PropertyBagDataTypes.C_FMT_UNKNOWN;
                m_bRequired = false;
            }

            /// <summary>
            /// Compares every field by value, including the nested definition, which is compared
            /// recursively. Two null nested definitions count as equal, while one null and one
            /// non-null count as unequal. This does not override Equals, so collections and ==
            /// still use reference equality.
            /// </summary>
            public bool equals(object otherObject)
            {
                if (!(otherObject is PropertyBagDefEntry)) return false;
                PropertyBagDefEntry pbdEntry = (PropertyBagDefEntry)otherObject;
                bool nestedBagsAreEqual = false;
                if (m_BagDefinition == null && pbdEntry.m_BagDefinition == null) nestedBagsAreEqual = true;
                else if (m_BagDefinition == null || pbdEntry.m_BagDefinition == null) nestedBagsAreEqual = false;
                else nestedBagsAreEqual = m_BagDefinition.equals(pbdEntry.m_BagDefinition);
                return (m_Name == pbdEntry.m_Name &&
                    m_DataType == pbdEntry.m_DataType &&
                    m_MaxLength == pbdEntry.m_MaxLength &&
                    m_WholeNumberLow == pbdEntry.m_WholeNumberLow &&
                    m_WholeNumberHigh == pbdEntry.m_WholeNumberHigh &&
                    m_RealNumberLow == pbdEntry.m_RealNumberLow &&
                    m_RealNumberHigh == pbdEntry.m_RealNumberHigh &&
                    m_SpecialValidation == pbdEntry.m_SpecialValidation &&
                    nestedBagsAreEqual == true &&
                    m_bRequired == pbdEntry.m_bRequired );
            }
        };

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name, unlike isRequired, which returns false.
        /// </summary>
        public PropertyBagDefEntry getEntry(string name)
        {
            return (PropertyBagDefEntry)m_Entries[name];
        }

        public PropertyBagDefinition()
        {
            m_Entries = new Dictionary<object, object>();
            m_RequiredFields = new ArrayList();
        }

        public int getEntryCount()
        {
            return m_Entries.Count;
        }

        /// <summary>
        /// Add an entry to the definition.  NOTE: the definition assumes ownership of the entry.
        /// Do not make any modifications to the entry after adding it to the definition.
        /// </summary>
        /// <param name="e">Entry to add.</param>
        public void addDefinitionEntry(PropertyBagDefEntry e)
        {
            // A duplicate name is rejected before anything is stored, so a failed call leaves the
            // definition unchanged.
            if (m_Entries.ContainsKey(e.m_Name)) 
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            m_Entries.Add(e.m_Name, e);
            // Unlike the add...Field helpers, this honours an m_bRequired flag set on the entry
            // beforehand.
            if (e.m_bRequired) m_RequiredFields.Add(e);
        }
        
        /// <summary>
        /// The typed helpers below each reject a duplicate name, fill in the data type and any
        /// limits, and add an entry that is not required; call makeFieldRequired afterwards to
        /// require it.
        /// </summary>
        public void addboolField(string name)
        {
            if (m_Entries.ContainsKey(name)) 
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_BOOL;
            m_Entries.Add(name, pbd);
        }
      
        public void addStringField(string name, int length, int specialValidation)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_TEXT;
            pbd.m_MaxLength = length;
            pbd.m_SpecialValidation = specialValidation;
            m_Entries.Add(name, pbd);
        }
        
        public void addTimeField(string name)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_TIME;
            m_Entries.Add(name, pbd);
        }
       
        public void addTimeExField(string name)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_TIMEEX;
            m_Entries.Add(name, pbd);
        }
      
        /// <summary>
        /// The char arguments widen to their code values, so addCharField(n, 'a', 'z') stores the
        /// range 97 to 122.
        /// </summary>
        public void addCharField(string name, char lowRange, char highRange)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_CHAR;
            pbd.m_WholeNumberLow = lowRange;
            pbd.m_WholeNumberHigh = highRange;
            m_Entries.Add(name, pbd);
        }
      
        public void addUIntField(string name, long lowRange, long highRange)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_UINT;
            pbd.m_WholeNumberLow = lowRange;
            pbd.m_WholeNumberHigh = highRange;
            m_Entries.Add(name, pbd);
        }
       
        public void addUByteField(string name, int lowRange, int highRange)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_UBYTE;
            pbd.m_WholeNumberLow = lowRange;
            pbd.m_WholeNumberHigh = highRange;
            m_Entries.Add(name, pbd);
        }
       
        public void addULongField(string name, long lowRange, long highRange)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_ULONG;
            pbd.m_WholeNumberLow = lowRange;
            pbd.m_WholeNumberHigh = highRange;
            m_Entries.Add(name, pbd);
        }
       
        public void addFloatField(string name, float lowRange, float highRange)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_FLOAT;
            pbd.m_RealNumberLow = lowRange;
            pbd.m_RealNumberHigh = highRange;
            m_Entries.Add(name, pbd);
        }
       
        /// <summary>
        /// Percent values are fixed to the inclusive range 0 to 1, so 1.5 fails validation with
        /// CODE_OUT_OF_RANGE.
        /// </summary>
        public void addPercentField(string name)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_PERCENT;
            pbd.m_RealNumberLow = 0;
            pbd.m_RealNumberHigh = 1;
            m_Entries.Add(name, pbd);
        }
      
        public void addDoubleField(string name, double lowRange, double highRange)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_DOUBLE;
            pbd.m_RealNumberLow = lowRange;
            pbd.m_RealNumberHigh = highRange;
            m_Entries.Add(name, pbd);
        }
       
        public void addDateField(string name)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_DATE;
            m_Entries.Add(name, pbd);
        }
       
        /// <summary>
        /// subBagDefinition may be null, which turns off the structural check on the nested bag.
        /// </summary>
        public void addBagField(string name, PropertyBagDefinition subBagDefinition)
        {
            if (m_Entries.ContainsKey(name))
            {
                throw new IllegalStateException("Duplicate field entry in PropertyBagDefinition.");
            }
            PropertyBagDefEntry pbd = new PropertyBagDefEntry();
            pbd.m_Name = name;
            pbd.m_DataType = PropertyBagDataTypes.C_FMT_BAG;
            pbd.m_BagDefinition = subBagDefinition;
            m_Entries.Add(name, pbd);
        }
       
        /// <summary>
        /// An unknown name throws; marking a field that is already required does nothing, so the
        /// required list never holds an entry twice.
        /// </summary>
        public void makeFieldRequired(string name) {
            if(m_Entries.ContainsKey(name) == false) {
                throw new IllegalStateException("makeFieldRequired - Requested field must be present.");
            }
            PropertyBagDefEntry e = (PropertyBagDefEntry)(m_Entries[name]);
            if(e.m_bRequired == false) {
                e.m_bRequired = true;
                m_RequiredFields.Add(e);
            }
        }
       
        /// <summary>
        /// Validates one value against the named field. A failure is wrapped in a new
        /// DataValidationException holding that one error, so callers catch the same exception type
        /// as for whole-bag validation.
        /// </summary>
        public void validate(string name, Object inputValue)
        {
            DataValidationException ex = null;
            try
            {
                internalValidate(name, inputValue); //Either returns, or throws an error.
            }
            catch (DataValidationError de)
            {
                if (ex == null)
                {
                    ex = new DataValidationException();
                }
                ex.addError(de);
            }
            if (ex != null) 
            {
                throw ex;
            }
        }

        private void internalValidate(String name, Object inputValue, PropertyBagDefEntry entry) 
        {
		    // The type check runs first because each case below unboxes to exactly the type that
		    // validateType required; a mismatch is reported as CODE_WRONG_DATA_TYPE instead of an
		    // InvalidCastException.
		    if (PropertyBagDefinition.validateType(inputValue, entry.m_DataType) == false) {
                throw new DataValidationError(DataValidationError.CODE_WRONG_DATA_TYPE, name, "Wrong data type given for field.  Expected");
            }
            bool invalidData = false;
            // BOOL, DATE, ARRAY and unknown codes have no case here, so a value of the right type
            // passes without any further check.
            switch (entry.m_DataType) {
                // TIME accepts only whole minutes: 10:30:00 passes, but 10:30:15 fails because the
                // seconds must be zero.
                case PropertyBagDataTypes.C_FMT_TIME: {
                        TimeOfDay times = (TimeOfDay)(inputValue);
                        if(times.getSecond() != 0) invalidData = true;
                        else if(times.getHour() < 0 || times.getHour() > 23) invalidData = true;
                        else if(times.getMinute() < 0 || times.getMinute() > 59) invalidData = true;
				    }
				    break;
                // TIMEEX differs from TIME only in also accepting seconds from 0 to 59.
                case PropertyBagDataTypes.C_FMT_TIMEEX: {
                        TimeOfDay times = (TimeOfDay)(inputValue);
                        if(times.getSecond() < 0 || times.getSecond() > 59) invalidData = true;
                        else if(times.getHour() < 0 || times.getHour() > 23) invalidData = true;
                        else if(times.getMinute() < 0 || times.getMinute() > 59) invalidData = true;
				    }
				    break;
                case PropertyBagDataTypes.C_FMT_CHAR: {
                        // The char's code is compared with the stored range; for a range of 'a' to
                        // 'z' (97 to 122), 'A' is 65 and fails.
                        char intChar = (char)inputValue;
                        int liv = (int)intChar;
                        if (liv < entry.m_WholeNumberLow || liv > entry.m_WholeNumberHigh) invalidData = true;
                    }
				    break;
                // PERCENT and DOUBLE both arrive as a boxed double and share the real-number
                // range.
                case PropertyBagDataTypes.C_FMT_PERCENT :
                case PropertyBagDataTypes.C_FMT_DOUBLE : {
                        double doubleval = (double)(inputValue);
                        if (doubleval < entry.m_RealNumberLow || doubleval > entry.m_RealNumberHigh) invalidData = true;
				    }
				    break;
                case PropertyBagDataTypes.C_FMT_FLOAT : {
                        // Widening a float to double is exact, so the bounds comparison loses no
                        // precision.
                        float floatval = (float)(inputValue);
                        double liv = (double)floatval;
                        if (liv < entry.m_RealNumberLow || liv > entry.m_RealNumberHigh) invalidData = true;
				    }
				    break;
                // Only the length is checked here; m_SpecialValidation is not applied.
                case PropertyBagDataTypes.C_FMT_TEXT :{
                        string strVal = (string)(inputValue);
                        if (strVal != null) {
                            if(strVal.Length > entry.m_MaxLength) {
                                invalidData = true;
                            }
                        }
                    }
				    break;
                case PropertyBagDataTypes.C_FMT_UBYTE : {
                        // UBYTE values arrive as a boxed Int32, not a Byte, and are checked
                        // against the whole-number range.
                        int intval = (int)(inputValue);
                        if (intval < entry.m_WholeNumberLow || intval > entry.m_WholeNumberHigh) invalidData = true;
                    }
				    break;
                case PropertyBagDataTypes.C_FMT_UINT :
                // UINT and ULONG both require a boxed Int64; a boxed int fails the type check
                // above with CODE_WRONG_DATA_TYPE rather than reaching this range check.
                case PropertyBagDataTypes.C_FMT_ULONG : {
                        Int64 lVal = (Int64)(inputValue);
                        if (lVal < entry.m_WholeNumberLow || lVal > entry.m_WholeNumberHigh) invalidData = true;
				    }
				    break;
                // A nested bag fails if its definition is not equal to the expected one, or if its
                // own validate throws. The nested errors are not copied; only a single
                // out-of-range error for this field is raised.
                case PropertyBagDataTypes.C_FMT_BAG : {
                        PropertyBagImpl pb = (PropertyBagImpl)(inputValue);
                        if(entry.m_BagDefinition != null) {
                            if(pb.getBagDefinition().equals(entry.m_BagDefinition) == false) invalidData = true;
                            try {
                                pb.validate();
                            } catch(DataValidationException) {
                                invalidData = true;
                            }
                        }
				    }
				    break;
            }
            // Every range or length failure shares one code and one message, so only the field
            // name tells them apart.
            if(invalidData == true) {
                throw new DataValidationError(DataValidationError.CODE_OUT_OF_RANGE, name, 
                        "The value sumitted for this field is out of range or too long.");
            }
        }

	    /// <summary>
	    /// TryGetValue leaves entryObject null for an unknown name, which is then reported as
	    /// CODE_INVALID_PROPERTY_NAME instead of throwing KeyNotFoundException.
	    /// </summary>
	    private void internalValidate(String name, Object inputValue) {
            object entryObject;
            m_Entries.TryGetValue(name, out entryObject);
            PropertyBagDefEntry entry = (PropertyBagDefEntry)(entryObject);
            if(entry == null) {
                throw new DataValidationError(DataValidationError.CODE_INVALID_PROPERTY_NAME, name, "Invalid field name");
            }
            internalValidate(name, inputValue, entry);
	    }

        /// <summary>
        /// Returns true when the value's runtime type matches the code, and codes with no case
        /// here, such as ARRAY and UNKNOWN, accept any value. A null value fails every listed type,
        /// because 'is' is false for null.
        /// </summary>
        public static bool validateType(object inputValue, int dataType)
        {
            bool invalidDataType = false;
            switch (dataType)
            {
                case PropertyBagDataTypes.C_FMT_BOOL:
                    if (!(inputValue is Boolean)) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_CHAR:
                    if (!(inputValue is char)) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_DATE:
                    if (!(inputValue is System.DateTime)) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_DOUBLE:
                case PropertyBagDataTypes.C_FMT_PERCENT:
                    if (!(inputValue is Double)) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_FLOAT:
                    if (!(inputValue is System.Single)) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_TEXT:
                    if ((inputValue is String) == false) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_TIME:
                    if (!(inputValue is TimeOfDay)) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_TIMEEX:
                    if (!(inputValue is TimeOfDay)) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_UBYTE:
                    if (!(inputValue is Int32)) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_UINT:
                case PropertyBagDataTypes.C_FMT_ULONG:
                    if (!(inputValue is Int64)) invalidDataType = true;
                    break;
                case PropertyBagDataTypes.C_FMT_BAG:
                    if (!(inputValue is PropertyBagImpl)) invalidDataType = true;
                    break;
            }
            return !invalidDataType;
        }

        /// <summary>
        /// An unknown name returns false instead of throwing.
        /// </summary>
        public bool isRequired(string fieldName)
        {
            object entryObject;
            m_Entries.TryGetValue(fieldName, out entryObject);
            PropertyBagDefEntry e = (PropertyBagDefEntry)entryObject;
            if (e == null) return false;
            return e.m_bRequired;
        }
       
        /// <summary>
        /// Checks a whole bag in two passes and collects errors instead of stopping at the first.
        /// The first pass validates the name and type of every property present; the second looks
        /// up every required field. At the end it throws one exception carrying all the errors, or
        /// returns normally if there were none.
        /// </summary>
        public void validate(PropertyBag bagToValidate)
        {
            DataValidationException ex = null;

            foreach (string strKey in bagToValidate.getPropertyKeyIterator())
            {
                object fieldObject = strKey;
                string fieldName = fieldObject != null ? fieldObject.ToString() : null;
                object fieldValue = bagToValidate.getProperty(fieldName);
                try
                {
                    internalValidate(fieldName, fieldValue); //Returns normally, or throws.
                }
                catch (DataValidationError de)
                {
                    if (ex == null)
                    {
                        ex = new DataValidationException();
                    }
                    ex.addError(de);
                }
            }
            int count = m_RequiredFields.Count;
            for (int i = 0; i < count; i++)
            {
                PropertyBagDefEntry thisEntry = (PropertyBagDefEntry)m_RequiredFields[i];
                Object field = null;
                // A field is recorded as missing only when getProperty throws
                // DataValidationException; the returned value is not inspected.
                try {
                    field = bagToValidate.getProperty(thisEntry.m_Name);
                } catch (DataValidationException) {
                    if(ex == null) {
                        ex = new DataValidationException();
                    }
                    ex.addError(new DataValidationError(DataValidationError.CODE_MISSING_REQUIRED_PROPERTY,
                            thisEntry.m_Name, "A required property was not found in the bag."));
                }
            }
            if (ex != null) 
            {
                throw ex;
            }
        }

        /// <summary>
        /// Walks this definition's entries and requires each one to exist in the other definition
        /// with an equal entry. Entries found only in the other definition are not looked at, so
        /// a.equals(b) can be true while b.equals(a) is false when b has extra fields.
        /// </summary>
        public bool equals(Object otherObject) 
        {
            if(!(otherObject is PropertyBagDefinition))  return false;
            if(otherObject == this) return true;
            PropertyBagDefinition pbd = (PropertyBagDefinition)otherObject;
            string  name;
            PropertyBagDefEntry thisEntry, otherEntry;
            foreach(System.Collections.Generic.KeyValuePair<object, object> entry  in m_Entries) {
                name = entry.Key.ToString();
                thisEntry = (PropertyBagDefEntry)(m_Entries[name]);
                if(thisEntry == null)return false;
                object otherObjectEntry;
                pbd.m_Entries.TryGetValue(name, out otherObjectEntry);
                otherEntry = (PropertyBagDefEntry)(otherObjectEntry);
                if(otherEntry == null)return false;
                if(thisEntry.equals(otherEntry) == false) return false;
            }
            return true;
        }
    };
}
