/*
 * Builds a registry that maps 16-bit class IDs, read from a class attribute, to types, and maps
 * each such type to its read/write properties that carry member IDs. UpdateMap passes an assembly
 * to InspectAssembly, which scans each assembly once per process and, through InspectType, walks
 * serializable base classes recursively, keeping results in static dictionaries shared by every
 * registry. Each instance then merges the assembly's class IDs into its own m_TypeMap. Lookups by
 * ID, simple name or type read from these maps.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Aloha.Platform.Serialization
{
    /////////////////////////////////////////////////////////////////////////////////
    public class PropertyMapType : Dictionary<uint, PropertyInfo>
    {
    }

    /// <summary>
    /// Keyed by property; holds the upgrade attribute found on each read/write property of one
    /// type.
    /// </summary>
    public class PropertyUpgradeMapType : Dictionary<PropertyInfo, AlohaUpgradeMemberAttribute>
    {

    }

    /// <summary>
    ///     Encapsulates the serializable type information for an assembly.
    /// </summary>
    /////////////////////////////////////////////////////////////////////////////
    internal class AssemblyInfo
    {
        /// <summary>
        /// Class ID to type for every serializable type seen while scanning one assembly, including
        /// base types reached from it.
        /// </summary>
        internal readonly Dictionary<ushort, Type> TypeMap = new Dictionary<ushort, Type>();
    }

    /// <summary>
    ///     Encapsulates the serializable type information for a collection of assemblies.
    /// </summary>
    /////////////////////////////////////////////////////////////////////////////
    public class AlohaSerializableTypes
    {
        /// <summary>
        /// Instances can only be created inside this assembly; each starts empty until UpdateMap is
        /// called.
        /// </summary>
        internal AlohaSerializableTypes()
        {
        }

        /// <summary>
        /// Merges an assembly's class IDs into this registry once per assembly. A class ID already
        /// mapped to a different type makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void UpdateMap(Assembly assembly)
        {
            // m_Assemblies makes repeat calls for the same assembly no-ops on this instance.
            if (!m_Assemblies.Contains(assembly))
            {
                AssemblyInfo info = InspectAssembly(assembly);
                foreach (KeyValuePair<ushort, Type> kvp in info.TypeMap)
                {
                    Type existing;
                    // An ID already mapped to the same type is skipped, so two assemblies that
                    // share a base type do not collide.
                    if (!m_TypeMap.TryGetValue(kvp.Key, out existing) || existing != kvp.Value)
                    {
                        m_TypeMap.Add(kvp.Key, kvp.Value);
                    }
                }
                m_Assemblies.Add(assembly);
                // Clears the name index so GetTypeByName rebuilds it with the newly merged types.
                m_TypeByName = null;
            }
        }

        /// <summary>
        ///     Map an assembly's serializable type.
        /// </summary>
        /////////////////////////////////////////////////////////////////////////////
        private static AssemblyInfo InspectAssembly(Assembly assembly)
        {
            // The lock also guards s_TypePropMap and s_TypePropUpgradeMap, which InspectType fills
            // while the lock is held.
            lock (s_AssemblyMap)
            {
                AssemblyInfo info;
                if (!s_AssemblyMap.TryGetValue(assembly, out info))
                {
                    info = new AssemblyInfo();

                    foreach (Type type in assembly.GetTypes())
                    {
                        if (TraceLogger.IsDebugSwitchOn("DebugAlohaSerializer"))
                        {
                            TraceLogger.Warning("DebugAlohaSerializer: Inspecting type {0}", type.Name);
                        }

                        ushort classId;
                        PropertyMapType basePropList;
                        InspectType(info, type, out classId, out basePropList);
                        if (classId != 0)
                        {
                            // Indexing cannot miss here: a nonzero class ID means InspectType
                            // either found the type already cached or just added it.
                            PropertyMapType propList = s_TypePropMap[type];
                            if (TraceLogger.IsDebugSwitchOn("DebugAlohaSerializer"))
                            {
                                TraceLogger.Warning("DebugAlohaSerializer: Type {0} class id is {1} and has {2} properties", type.Name, classId.ToString(), propList.Count.ToString());
                            }
                        }
                    }
                    s_AssemblyMap.Add(assembly, info);
                }
                return info;
            }
        }

        private static void InspectType(AssemblyInfo assemblyInfo, Type type, out ushort classId, out PropertyMapType basePropList)
        {
            classId = GetClassId(type);
            // GetClassId returns 0 for types without the class attribute, so 0 can never be used
            // as a real class ID.
            if (classId == 0) // not serializable
            {
                basePropList = null;
                return;
            }
            assemblyInfo.TypeMap[classId] = type;

            if (s_TypePropMap.TryGetValue(type, out basePropList)) // got it already
            {
                basePropList = ClonePropList(basePropList); // need a new copy since caller will probably merge
                return;
            }

            Type baseType = type.BaseType;
            // IsAssignableFrom(typeof(Object)) is true only for Object itself, so the walk stops
            // at Object. A base without the class attribute returns a null list, so its ancestors
            // are not scanned.
            if (baseType != null && !baseType.IsAssignableFrom(typeof(Object))) // get base class properties
            {
                ushort baseClassId;
                InspectType(assemblyInfo, baseType, out baseClassId, out basePropList); // enumerate base type
            }

            PropertyMapType propList = new PropertyMapType();
            PropertyUpgradeMapType upgradeMap = new PropertyUpgradeMapType();
            // DeclaredOnly limits this to the type's own properties; inherited ones arrive through
            // the base list merged below.
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (PropertyInfo pi in properties)
            {
                // Getter and setter may have any visibility, but a property lacking either is
                // ignored even if it has attributes.
                if (pi.GetGetMethod(true) != null && pi.GetSetMethod(true) != null) // make sure it's read/write
                {
                    object[] attrs = pi.GetCustomAttributes(typeof(AlohaSerializableMemberAttribute), false);
                    if (attrs.Length > 0)
                    {
                        uint memberId = ((AlohaSerializableMemberAttribute)attrs[0]).MemberID;
                        // The class ID is shifted into the high 16 bits, so keys from different
                        // classes differ. For example, class 3 with member 5 gives 0x00030005.
                        uint propertyId = memberId | (uint)(classId << 16);
                        try
                        {
                            propList.Add(propertyId, pi);
                        }
                        catch (ArgumentException ae)
                        {
                            // Reaching this means two read/write properties of the same class used
                            // the same member ID.
                            string message = String.Format("When inspecting class '{0}', property '{1}' has duplicate member ID '{2}'", type.Name, pi.Name, propertyId);
                            TraceLogger.Error(message);
                            throw new ArgumentException(message, ae);
                        }
                    }
                    // Upgrade attributes are collected whether or not the property also has the
                    // member attribute.
                    attrs = pi.GetCustomAttributes(typeof(AlohaUpgradeMemberAttribute), false);
                    if (attrs.Length > 0)
                    {
                        upgradeMap.Add(pi, (AlohaUpgradeMemberAttribute)attrs[0]);
                    }
                }
            }
            // Base entries are added after this type's own entries, and Dictionary.Add throws if a
            // combined key already exists. The cached list therefore holds the type's own
            // properties plus those of all serializable ancestors.
            ConcatPropList(basePropList, propList);
            // An empty upgrade map is stored as null, which TypeHasUpgradeProperties relies on to
            // answer false.
            s_TypePropUpgradeMap.Add(type, upgradeMap.Count > 0 ? upgradeMap : null);
            s_TypePropMap.Add(type, propList);
            basePropList = ClonePropList(propList); // need a new copy since caller will probably merge
        }

        private static PropertyMapType ClonePropList(PropertyMapType srcList)
        {
            PropertyMapType dstList = new PropertyMapType();
            foreach (KeyValuePair<uint, PropertyInfo> kvp in srcList)
            {
                dstList.Add(kvp.Key, kvp.Value);
            }
            return dstList;
        }

        private static void ConcatPropList(PropertyMapType srcList, PropertyMapType dstList)
        {
            // A null source comes from a base type that has no class attribute or from no base
            // type at all; both cases add nothing.
            if (srcList == null || srcList.Count == 0)
            {
                return;
            }
            foreach (KeyValuePair<uint, PropertyInfo> kvp in srcList)
            {
                dstList.Add(kvp.Key, kvp.Value);
            }
        }

        public static ushort GetClassId(Type t)
        {
            // Both hits and misses are cached, so a type without the attribute is stored as 0 and
            // not inspected again.
            lock (s_TypeClassIdMap)
            {
                ushort rVal;
                if (s_TypeClassIdMap.TryGetValue(t, out rVal))
                {
                    return rVal;
                }

                // Inherit is false, so a subclass does not take its base class's ID and needs its
                // own attribute.
                object[] attrs = t.GetCustomAttributes(typeof(AlohaSerializableClassAttribute), false);
                if (attrs.Length == 0)
                {
                    rVal = 0;
                }
                else
                {
                    rVal = ((AlohaSerializableClassAttribute)attrs[0]).ClassID;
                }

                s_TypeClassIdMap.Add(t, rVal);
                return rVal;
            }
        }

        public Type GetType(ushort id)
        {
            Type t;
            // Returns null for an ID this instance has not merged.
            m_TypeMap.TryGetValue(id, out t);
            return t;
        }

        public PropertyMapType GetTypePropertyMap(ushort typeId)
        {
            PropertyMapType map = null;
            // An unknown ID yields a null type, which is not looked up because
            // Dictionary.TryGetValue throws ArgumentNullException on a null key.
            Type type = GetType(typeId);
            if (type != null)
            {
                // The map returned is the shared cached instance, not a copy, so changes to it are
                // seen by every registry.
                s_TypePropMap.TryGetValue(type, out map);
            }
            return map;
        }

        public static bool TypeHasUpgradeProperties(Type type)
        {
            PropertyUpgradeMapType map;
            // False both for types never inspected and for inspected types stored with a null map.
            if (s_TypePropUpgradeMap.TryGetValue(type, out map))
            {
                return map != null;
            }
            return false;
        }

        public static AlohaUpgradeMemberAttribute GetPropertyUpgradeAttribute(Type type, PropertyInfo pi)
        {
            AlohaUpgradeMemberAttribute attr = null;
            PropertyUpgradeMapType map;
            // Null results when the type was not inspected, has no upgrade properties, or pi is
            // not one of its mapped properties.
            if (s_TypePropUpgradeMap.TryGetValue(type, out map))
            {
                if (map != null)
                {
                    map.TryGetValue(pi, out attr);
                }
            }
            return attr;
        }

        /// <summary>
        /// The name index is built from m_TypeMap on the first call after each merge and then reused. When two types
        /// share a simple name, the last one enumerated wins.
        /// </summary>
        public Type GetTypeByName(string name)
        {
            if (m_TypeByName == null)
            {
                m_TypeByName = new Dictionary<string, Type>();
                foreach (Type t in m_TypeMap.Values)
                {
                    // The indexer overwrites instead of throwing, which produces the last-one-wins
                    // behavior for shared simple names.
                    m_TypeByName[t.Name] = t;
                }
            }
            Type rVal;
            if (m_TypeByName.TryGetValue(name, out rVal))
            {
                return rVal;
            }
            return null;
        }

        /// <summary>
        /// The s_ caches are static and shared by all instances for the whole process; the m_
        /// fields below belong to one registry.
        /// </summary>
        private static readonly Dictionary<Type, ushort> s_TypeClassIdMap = new Dictionary<Type, ushort>();
        private static readonly Dictionary<Type, PropertyMapType> s_TypePropMap = new Dictionary<Type, PropertyMapType>();
        private static readonly Dictionary<Type, PropertyUpgradeMapType> s_TypePropUpgradeMap = new Dictionary<Type, PropertyUpgradeMapType>();
        private static readonly Dictionary<Assembly, AssemblyInfo> s_AssemblyMap = new Dictionary<Assembly, AssemblyInfo>();
        private readonly List<Assembly> m_Assemblies = new List<Assembly>();
        private readonly Dictionary<ushort, Type> m_TypeMap = new Dictionary<ushort, Type>();
        /// <summary>
        /// Null means the name index is missing or stale; GetTypeByName builds it on demand.
        /// </summary>
        private Dictionary<string, Type> m_TypeByName;
    }

}
