/*
 * Keeps one process-wide registry that maps an interface type to the objects registered under it,
 * so code can find implementers without holding references to them. Each interface key leads to a
 * second dictionary keyed by the registering object's concrete class, so an interface holds at
 * most one object per class. Registration, counting and lookup all go through
 * GetObjectDictionaryForInterface, which creates the per-interface table on first use. Callers
 * reach the registry through Instance, and ClearSingleton discards it together with everything
 * registered.
 */
using System;
using System.Collections.Generic;
namespace Melbevia.Platform.WpfShell
{
    public class DiscoveryBroker : IDiscoveryBroker
    {
        #region singleton
        private static DiscoveryBroker _instance;
        private DiscoveryBroker() { }
        /// <summary>
        /// Created lazily on first access and then reused until ClearSingleton runs.
        /// </summary>
        public static DiscoveryBroker Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DiscoveryBroker();
                }
                return _instance;
            }
        }
        public static void ClearSingleton()
        {
            // The next Instance access builds a new broker with an empty registry, so earlier
            // registrations are lost.
            _instance = null;
        }
        #endregion

        #region IDiscoveryBroker
        public void RegisterInterface(object sender, Type interfaceType)
        {
            ObjectsByClassType objectsByClass = GetObjectDictionaryForInterface(interfaceType);
            if (objectsByClass != null)
            {
                Type classType = sender.GetType();
                // Keyed by concrete class, so registering a second object of the same class
                // replaces the first: two instances of class A registered for IFoo leave the count
                // at 1 and only the later one is returned.
                objectsByClass[classType] = sender;
            }
        }
        public void RegisterInterfaces(object sender, IList<Type> interfaceTypes)
        {
            foreach (Type type in interfaceTypes)
            {
                RegisterInterface(sender, type);
            }
        }
        public int GetCountForInterface(Type interfaceType)
        {
            int count = 0;
            ObjectsByClassType objectsByClass = GetObjectDictionaryForInterface(interfaceType);
            if (objectsByClass != null)
            {
                count = objectsByClass.Count;
            }
            return count;
        }
        /// <summary>
        /// Returns a new list filled from the stored values, so changing the result does not change
        /// the registry; an interface with no registrations gives an empty list.
        /// </summary>
        public IList<object> GetObjectsForInterface(Type interfaceType)
        {
            IList<object> objects = new List<object>();
            ObjectsByClassType objectsByClass = GetObjectDictionaryForInterface(interfaceType);
            if (objectsByClass != null)
            {
                foreach (object obj in objectsByClass.Values)
                {
                    objects.Add(obj);
                }
            }
            return objects;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Never returns null: an unknown interface gets an empty table that is stored immediately,
        /// so even counting or lookup adds an entry to the registry.
        /// </summary>
        private ObjectsByClassType GetObjectDictionaryForInterface(Type interfaceType)
        {
            ObjectsByClassType objectsByClass = null;
            if (_brokeredObjects.ContainsKey(interfaceType))
            {
                objectsByClass = _brokeredObjects[interfaceType];
            }
            else
            {
                objectsByClass = new ObjectsByClassType();
                _brokeredObjects.Add(interfaceType, objectsByClass);
            }
            return objectsByClass;
        }
        #endregion

        #region fields
        private ObjectsByInterfaceType _brokeredObjects = new ObjectsByInterfaceType();
        private class ObjectsByInterfaceType : Dictionary<Type, ObjectsByClassType>
        {
        }
        private class ObjectsByClassType : Dictionary<Type, object>
        {
        }
        #endregion
    }
}
