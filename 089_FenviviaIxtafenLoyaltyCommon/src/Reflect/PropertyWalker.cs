using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;

namespace Fenvivia.Ixtafen.Loyalty.Common.Reflect
{
    /// <summary>
    /// Flattens an object graph into a list of properties, each with its owner and a
    /// slash-separated path such as "/Orders/Total".
    /// </summary>
    public static class PropertyWalker
    {
        /// <summary>
        /// Gets a list of all the properties of a target class.
        /// Matches sub lists and object too.
        /// </summary>
        /// <param name="obj">The object to inspect. </param>
        /// <returns></returns>
        public static List<PropertyWithPath> Walk(object obj)
        {
            List<PropertyWithPath> details = new List<PropertyWithPath>();

            // A null root gives an empty list instead of an exception.
            if (obj == null) return details;

            Walk(details, "", obj);

            return details;
        }

        private static void Walk(List<PropertyWithPath> details, string rootPath, object obj)
        {
            try
            {
                if (obj == null) return;
                string newPath;

                foreach (var p in obj.GetType().GetProperties())
                {
                    newPath = rootPath + "/" + p.Name;
                    details.Add(new PropertyWithPath() { Owner = obj, Property = p, Path = newPath });

                    // Strings implement IEnumerable, so a string property is walked as a sequence
                    // of chars, and each char's public properties are listed too.
                    if (p.PropertyType.GetInterface("IEnumerable") != null)
                    {
                        var listMembers = p.GetValue(obj, null);
                        // A null collection adds no children, but the property itself is still
                        // listed.
                        if (listMembers == null) continue;

                        //If its a list of other objs, then create a new branch and process it too
                        foreach (var data in (IEnumerable)listMembers)
                        {
                            Walk(details, newPath, data);
                        }
                    }
                    else if (p.PropertyType.IsClass)
                    {
                        // There is no guard against cycles, so an object that refers back to its
                        // parent recurses until the stack overflows.
                        Walk(details, newPath, p.GetValue(obj, null));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
