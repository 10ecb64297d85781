using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Collections;
/*
 * Given an object, this class will provide a visual representation of the state of the object. This class
 * supports nested and complex object types.
 *
 * Usage: 
 *  ObjectWalker myOutput = new ObjectWalker();
 *  myOutput.Walk(objectToWalk);
 *  Console.WriteLine(myOutput.ToXml());
 *  Console.WriteLine(myOutput.ToString());
 * 
 * 
 */
namespace Fenvivia.Ixtafen.Loyalty.Common
{
    /// <summary>
    /// Builds a tree of MemberDescriptor values from an object's public fields and properties
    /// through reflection, then renders that tree as indented text or XML-like text.
    /// </summary>
    public class ObjectWalker
    {
        /// <summary>
        /// A value-type node. Members is null for leaf nodes and non-null for complex and array
        /// nodes, and the renderers use that to choose the layout.
        /// </summary>
        public struct MemberDescriptor
        {
            public string Name;
            public string Value;
            public string Type;
            public int Level;
            public bool IsComplexType;
            public bool IsArrayType;
            public bool IsArrayElement;
            public int ArrayIndex;
            public List<MemberDescriptor> Members;
        }

        // The root of the descriptor tree
        MemberDescriptor _rootDescriptor;
        StringBuilder _descriptorBuffer;
        bool _toStringStructureOnly;

        public MemberDescriptor Member
        {
            set { _rootDescriptor = value; }
            get { return _rootDescriptor; }
        }

        /// <summary>
        /// Start the walk on the object
        /// </summary>
        /// <param name="objectToWalk">The object to walk</param>
        public void Walk(object objectToWalk)
        {
            _rootDescriptor = new MemberDescriptor();
            if (objectToWalk != null)
            {
                // Only types that have public fields or properties can be walked, and strings and
                // primitive values are rejected.
                if (IsComplexType(objectToWalk.GetType()))
                {
                    WalkObject(objectToWalk, 1, ref _rootDescriptor);
                    // WalkObject records the root at level 1, and the root is then reset to level
                    // 0.
                    _rootDescriptor.Level = 0;
                }
                else
                    throw new Exception("Only valid object types are supported");
            }
            else
                throw new NullReferenceException("objectToWalk must not be null");
        }


        /*
         * Methods to translate the member descriptor tree to useful formats
         */
        /// <summary>
        /// Renders the Member descriptor tree as XML
        /// </summary>
        /// <returns></returns>
        public string ToXml()
        {
            return DescriptorToXml();
        }

        /// <summary>
        /// Outputs the Member descriptor tree back to the caller in tree format
        /// </summary>
        /// <returns>A string containing a ascii tree representation of the type information</returns>
        public override string ToString()
        {
            _toStringStructureOnly = false;
            return DescriptorToString();
        }


        /// <summary>
        /// Outputs the MemberDescriptor tree back to the caller in tree format
        /// </summary>
        /// <param name="structureOnly">Whether to only include the structure of the object, not the values within the object</param>
        /// <returns>A string containing a ascii tree representation of the type information</returns>
        public string ToString(bool structureOnly)
        {
            if (!structureOnly)
                return ToString();

            _toStringStructureOnly = true;
            return DescriptorToString();

        }

        /*
         * Internal XML rendering code
         */
        private string DescriptorToXml()
        {
            _descriptorBuffer = new StringBuilder();
            AddXmlNode(Member, 0);
            return _descriptorBuffer.ToString();
        }

        private void AddXmlNode(MemberDescriptor member, int level)
        {
            string prefix = new string(' ', level * 2);
            if (member.Members != null)
            {
                _descriptorBuffer.AppendLine(prefix + String.Format("<{0}>", member.Name));
                // The value line is indented by twice the prefix, so at level 2 that is 8 spaces.
                // Names and values are not escaped, so the output is not always well-formed XML.
                _descriptorBuffer.AppendLine(prefix + prefix + String.Format("{0}", member.Value));
                foreach (MemberDescriptor m in member.Members)
                {
                    AddXmlNode(m, level + 1);
                }
                _descriptorBuffer.AppendLine(prefix + String.Format("</{0}>", member.Name));

            }

            else
            {
                string line = String.Format("<{0}>{1}</{0}>", member.Name, member.Value);
                _descriptorBuffer.AppendLine(prefix + line);
            }


        }

        /*
         * Internal string rendering of the Member descriptor tree 
         */
        private string DescriptorToString()
        {
            _descriptorBuffer = new StringBuilder();
            AddNode(Member, 0);
            return _descriptorBuffer.ToString();
        }

        private void AddNode(MemberDescriptor member, int level)
        {
            string prefix = new string(' ', level * 2);
            if (member.Members != null)
            {
                _descriptorBuffer.AppendLine(prefix + NodeText(member));
                foreach (MemberDescriptor m in member.Members)
                {
                    AddNode(m, level + 1);
                }

            }
            else
            {
                _descriptorBuffer.AppendLine(prefix + NodeText(member));
            }


        }

        /*
         * Support methods
         */
        private string NodeText(MemberDescriptor member)
        {

            string name;
            if (_toStringStructureOnly)
            {
                // The checks below run in order, and each later match overwrites the name. A
                // complex array element ends up with the last format.
                name = member.Name + "|{" + member.Type + "}";
            }
            else
                name = member.Name + " = " + member.Value;

            if (member.IsArrayElement)
            {
                if (_toStringStructureOnly)
                    name = String.Format("[{0}] = {1}", member.ArrayIndex.ToString(), member.Type);
                else
                    name = String.Format("[{0}] = {1}", member.ArrayIndex.ToString(), member.Value);

            }

            if (member.IsComplexType)
            {
                if (_toStringStructureOnly)
                    name = member.Name + "|{" + member.Type + "}";
                else
                    name = member.Name;

            }

            if (member.IsArrayElement && member.IsComplexType)
            {
                name = String.Format("[{0}] <{1}>", member.ArrayIndex.ToString(), member.Name);
                // Angle brackets are swapped for braces, so "[0] <Foo>" becomes "[0] {Foo}".
                name = name.Replace("<", "{");
                name = name.Replace(">", "}");
            }

            return name;
        }

        /*
         * The walking code
         */
        private void WalkObject(object o, int level, ref MemberDescriptor descriptor)
        {
            // Sorting by name gives a stable output order. When members share a name, the first
            // one gathered is kept.
            SortedDictionary<string, MemberInfo> collectedFieldInfoAndProperties
                = new SortedDictionary<string, MemberInfo>();
            Type objectType;
            MemberDescriptor newDescriptor = new MemberDescriptor();
            MemberDescriptor childDescriptor = new MemberDescriptor();
            BindingFlags properyBindingFlags =
                BindingFlags.Instance | BindingFlags.Public;

            // Depth is capped at 20 levels as a guard against reference cycles that the same-type
            // check below does not catch.
            if (level > 20 || o == null)
                return;

            objectType = o.GetType();
            UpdateDescriptor(ref newDescriptor, objectType.Name, objectType.Name, objectType.Name, level, true, false, true);

            // Gather all of the fields of this object level
            foreach (FieldInfo field in objectType.GetFields())
                if (!collectedFieldInfoAndProperties.ContainsKey(field.Name)) collectedFieldInfoAndProperties.Add(field.Name, field);
            // Gather all of the properties of this object level
            foreach (PropertyInfo property in objectType.GetProperties(properyBindingFlags))
                if (!collectedFieldInfoAndProperties.ContainsKey(property.Name)) collectedFieldInfoAndProperties.Add(property.Name, property);

            foreach (KeyValuePair<string, MemberInfo> kvp in collectedFieldInfoAndProperties)
            {
                WalkMember(kvp.Value, GetMemberType(kvp.Value), o, level, ref childDescriptor);
                // Children with a null Name are dropped. These come from skipped self-typed
                // members and non-list generic members.
                if (childDescriptor.Name != null)
                    newDescriptor.Members.Add(childDescriptor);
            }

            descriptor = newDescriptor;
        }

        /// <summary>
        /// Given a member - could be a FieldInfo or PropertyInfo - determine the type of the member
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        private Type GetMemberType(MemberInfo member)
        {
            if (member.MemberType == MemberTypes.Field)
                return ((FieldInfo)member).FieldType;
            else if (member.MemberType == MemberTypes.Property)
                return ((PropertyInfo)member).PropertyType;
            else
                return null;

        }

        private void WalkMember(MemberInfo memberInfo, Type memberType, object o, int level, ref MemberDescriptor descriptor)
        {
            MemberDescriptor newDescriptor = new MemberDescriptor();
            MemberDescriptor childDescriptor = new MemberDescriptor();
            object memberValue;
            string memberValueString;

            // Skip if containing self
            if (o.GetType().FullName == memberType.FullName)
            {
                // This prevents reference loops such as Customer.Customer, where the Customer object is subordinate to the customer
                descriptor = newDescriptor;
                return;

            }

            // Arrays and generic reference types are treated as lists. Generic classes that are
            // not IList produce no node.
            if (memberType.IsArray || (memberType.IsGenericType && !memberType.IsValueType))
            {
                // This part of the code handles generic types and arrays which should both support the IList interface
                WalkArray(memberInfo, memberType, o, level, ref newDescriptor);
            }
            else if (memberType.IsGenericType && memberType.IsValueType)
            {
                memberValue = GetValue(memberInfo, o);
                memberValueString = memberValue == null ? "null" : memberValue.ToString();
                UpdateDescriptor(ref newDescriptor, memberInfo.Name, memberValueString, memberType.ToString(), level, false, false, false);
            }
            else
            {
                if (IsComplexType(memberType))
                {
                    UpdateDescriptor(ref newDescriptor, memberInfo.Name, memberType.ToString(), memberType.ToString(), level, true, false, true);
                    // A null value makes WalkObject return without filling childDescriptor, so an
                    // empty descriptor is added as a child.
                    WalkObject(GetValue(memberInfo, o), level + 1, ref childDescriptor);
                    newDescriptor.Members.Add(childDescriptor);
                }
                else
                {
                    memberValue = GetValue(memberInfo, o);
                    memberValueString = memberValue == null ? "null" : memberValue.ToString();
                    UpdateDescriptor(ref newDescriptor, memberInfo.Name, memberValueString, memberType.ToString(), level, false, false, false);
                }
            }
            descriptor = newDescriptor;
        }

        private void WalkArray(MemberInfo memberInfo, Type memberType, object o, int level, ref MemberDescriptor descriptor)
        {
            IList list = null;
            if (ReflectionHelper.SupportsInterface(memberType, typeof(IList)))
                list = (IList)GetValue(memberInfo, o);
            else
                return;

            MemberDescriptor arrayParentDescriptor = new MemberDescriptor();
            MemberDescriptor arrayElementDescriptor = new MemberDescriptor();
            UpdateDescriptor(ref arrayParentDescriptor, memberInfo.Name, memberType.Name, memberType.Name, level, true, true, true);

            // For a null list, the parent descriptor is never copied to the output, so the member
            // leaves the descriptor empty.
            if (list == null)
                return;

            level++;
            for (int i = 0; i < list.Count; i++)
            {
                arrayElementDescriptor = new MemberDescriptor();
                if (list[i] != null)
                {
                    Type t = list[i].GetType();
                    if (IsComplexType(t))
                        WalkObject(list[i], level + 1, ref arrayElementDescriptor);
                    else
                        UpdateDescriptor(ref arrayElementDescriptor, memberInfo.Name, list[i].ToString(), t.ToString(), level, false, false, false);
                }
                else
                    UpdateDescriptor(ref arrayElementDescriptor, memberInfo.Name, null, memberType.ToString(), level, false, false, false);

                arrayElementDescriptor.ArrayIndex = i;
                arrayElementDescriptor.IsArrayElement = true;
                arrayParentDescriptor.Members.Add(arrayElementDescriptor);
            }
            descriptor = arrayParentDescriptor;
        }


        /// <summary>
        /// Get the value for the specific field or property
        /// </summary>
        /// <param name="fieldOrPropertyInfo"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private object GetValue(object fieldOrPropertyInfo, object o)
        {
            // Runtime reflection types are told apart by their internal type names. Any other
            // MemberInfo implementation throws.
            if (fieldOrPropertyInfo.GetType().Name == "RtFieldInfo" || fieldOrPropertyInfo.GetType().BaseType.Name == "RuntimeFieldInfo")
            {
                FieldInfo fieldInfo = (FieldInfo)fieldOrPropertyInfo;
                return fieldInfo.GetValue(o);
            }
            else if (fieldOrPropertyInfo.GetType().Name == "RuntimePropertyInfo")
            {
                Type t = fieldOrPropertyInfo.GetType();
                PropertyInfo propertyInfo = (PropertyInfo)fieldOrPropertyInfo;
                try
                {
                    return propertyInfo.GetValue(o, null);
                }

                catch (System.Exception)
                {
                    // A property getter that throws is reported as a null value instead of
                    // stopping the walk.
                    return null;
                }

            }
            else
                throw new Exception("Only FieldInfo and PropertyInfo objects are supported by this method");
        }

        /// <summary>
        /// Determine if the specified type is simple or complex
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool IsComplexType(Type type)
        {
            // Dates, Times, Number, and Strings are OK
            if (type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal) || type.IsPrimitive || type.IsEnum || type == typeof(Guid))
                return false;

            // Any other type counts as complex only if it exposes at least one public field or
            // property.
            return type.GetFields().Length > 0 || type.GetProperties().Length > 0;

        }

        private void UpdateDescriptor(ref MemberDescriptor descriptor, string name, string value, string type,
            int level, bool isComplexType, bool isArrayType, bool createMembers)
        {
            descriptor.Name = name;
            descriptor.Value = value;
            descriptor.Type = type;
            descriptor.Level = level;
            descriptor.IsComplexType = isComplexType;
            descriptor.IsArrayType = isArrayType;

            // Members is created only for nodes that can have children. Leaves keep null, and the
            // renderers depend on that.
            if (createMembers)
                descriptor.Members = new List<MemberDescriptor>();
        }
    }
}
