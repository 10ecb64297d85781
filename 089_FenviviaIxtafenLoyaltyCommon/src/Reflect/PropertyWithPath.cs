/*
 * Bundles a reflected property with a path string and an owner object, in one settable holder.
 */
using System.Reflection;

namespace Fenvivia.Ixtafen.Loyalty.Common.Reflect
{
    public class PropertyWithPath
    {
        private string path;
        private PropertyInfo property;
        private object owner;

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public PropertyInfo Property
        {
            get { return property; }
            set { property = value; }
        }

        /// <summary>
        /// Typed as object and never checked against Property's declaring type.
        /// </summary>
        public object Owner
        {
            get { return owner; }
            set { owner = value; }
        }
    }
}
