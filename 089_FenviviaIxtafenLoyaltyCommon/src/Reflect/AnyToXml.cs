/*
 * Renders any object graph as indented XML-like text by reflection. ToXml creates a private
 * instance that holds the writer, the depth limit and the walk state, and WriteObject then
 * recurses through the graph. Scalars become self-closing elements with a value attribute.
 * Dictionaries become kvp elements, other enumerables become Item elements, and remaining
 * reference types list their public fields and properties. A reference object is expanded only the
 * first time it is met in a call, and later meetings print a marker, which also ends cycles.
 * Nesting past the depth limit is dropped silently.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Fenvivia.Ixtafen.Loyalty.Common.Reflect
{
    public class AnyToXml
    {
        /// <summary>
        /// Holds every reference object written so far in this call and is never cleared, so an
        /// object shared by two members is expanded only where it appears first. Contains uses
        /// Equals, so distinct objects that compare equal also count as visited.
        /// </summary>
        List<object> _visited = new List<object>();
        Stack<string> _tagStack = new Stack<string>();
        TextWriter writer;
        /// <summary>
        /// The current nesting, raised by PushTag and lowered by PopTag. It gives four spaces of
        /// indent per level and is compared with depth.
        /// </summary>
        int level;
        int depth;

        AnyToXml(int depth)
        {
            this.depth = depth;
        }

        public static string ToXml(object obj) {
            return ToXml(obj, 99);
        }

        public static string ToXml(object obj, int depth) {
            var result = new StringBuilder();
            ToXml(obj, depth, new StringWriter(result));
            return result.ToString();
        }

        public static void ToXml(object obj, int depth, TextWriter log) {
            var xmlLogger = new AnyToXml(depth) { writer = log };

            xmlLogger.WriteObject(null, obj);
        }

        void PushTag(string tagName)
        {
            _tagStack.Push(tagName);
            WriteLine(string.Format("<{0}>", tagName));
            IncLevel();
        }

        void PopTag()
        {
            if (_tagStack.Count == 0)
                return;

            DecLevel();
            WriteLine(string.Format("</{0}>", _tagStack.Pop()));
        }

        void IncLevel()
        {
            level++;
        }

        void DecLevel()
        {
            level--;
        }

        void Write(string message)
        {
            if (message == null)
                return;

            writer.Write(message);
        }

        void WriteIndent()
        {
            writer.Write(new string(' ', level * 4));
        }

        void WriteLine()
        {
            writer.WriteLine();
        }

        void WriteLine(string message)
        {
            WriteIndent();
            Write(message);
            WriteLine();
        }

        bool IsScalar(object obj)
        {
            // Strings count as scalars so they are not enumerated as characters. Structs and enums
            // also count, so only their ToString is shown.
            return
                obj == null ||
                obj is ValueType ||
                obj is string;
        }

        void WriteObject(string memberName, object obj)
        {
            // Without a member name the type name is used. A null root therefore throws, while
            // null members arrive already named and print value="null".
            memberName = memberName == null ? obj.GetType().Name : memberName;

            // Once level reaches depth, the member is skipped with no output. Example with depth
            // 1: the root opens at level 0 and raises level to 1, so all of its members are
            // dropped and only the open and close tags remain.
            if (level >= depth)
                return;

            if (IsScalar(obj))
            {
                WriteScalar(memberName, obj);
            }
            else
            {
                WriteReferenceType(memberName, obj);
            }
        }

        void WriteScalar(string memberName, object element)
        {
            WriteLine(string.Format("<{0} value=\"{1}\"/>", memberName, element == null ? "null" : element.ToString()));
        }

        void WriteReferenceType(string memberName, object element)
        {
            // The check runs before PushTag, so a repeated object shows as a marker scalar at the
            // parent's indent.
            if (CheckNodeAlreadyVisited(memberName, element))
                return;

            PushTag(memberName);

            // IDictionary is tested first because every dictionary is also IEnumerable.
            if (element is IDictionary)
            {
                WriteDictionary(element as IDictionary);
            }
            else if (element is IEnumerable)
            {
                WriteEnumerable(element as IEnumerable);
            }
            else
            {
                WriteNonEnumerableReferenceType(memberName, element);
            }

            PopTag();
        }

        private bool CheckNodeAlreadyVisited(string memberName, object element)
        {
            if (_visited.Contains(element))
            {
                WriteScalar(memberName, "*** node already visited ***");
                return true;
            }
            else
            {
                _visited.Add(element);
                return false;
            }
        }

        void WriteDictionary(IDictionary element)
        {
            foreach (DictionaryEntry entry in element)
            {
                // Key and Value sit inside a kvp element, so their contents nest one level deeper
                // than list Items and reach the depth limit sooner.
                PushTag("kvp");
                WriteObject("Key", entry.Key);
                WriteObject("Value", entry.Value);
                PopTag();
            }
        }

        void WriteEnumerable(IEnumerable enumerableElement)
        {
            foreach (object item in enumerableElement)
            {
                WriteObject("Item", item);
            }
        }

        void WriteNonEnumerableReferenceType(string memberName, object obj)
        {
            // Only public instance fields and non-indexed properties are written, in the order reflection
            // returns them. Property getters run here, and any exception they throw propagates out
            // of ToXml.
            MemberInfo[] members =
                obj.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance).
                Where(x => x is FieldInfo || (x is PropertyInfo && ((PropertyInfo)x).GetIndexParameters().Length == 0)).
                ToArray();

            MemberDetails details;

            foreach (MemberInfo member in members)
            {
                details = this.GetMemberDetails(member, obj);

                if (details == null)
                    continue;

                WriteObject(member.Name, details.Value);
            }
        }

        /// <summary>
        /// Fields and properties yield their current value, and any other member kind yields null,
        /// which the caller skips.
        /// </summary>
        MemberDetails GetMemberDetails(MemberInfo member, object source)
        {
            MemberDetails theReturn = new MemberDetails();

            if (member is FieldInfo)
            {
                FieldInfo info = member as FieldInfo;
                theReturn.MemberType = info.FieldType;
                theReturn.Value = info.GetValue(source);
            }
            else if (member is PropertyInfo)
            {
                PropertyInfo info = member as PropertyInfo;
                theReturn.MemberType = info.PropertyType;
                theReturn.Value = info.GetValue(source, null);
            }
            else
            {
                theReturn = null;
            }

            return theReturn;
        }

        class MemberDetails
        {
            private string Name { get; set; }
            public Type MemberType { get; set; }
            public object Value { get; set; }
        }
    }
}
