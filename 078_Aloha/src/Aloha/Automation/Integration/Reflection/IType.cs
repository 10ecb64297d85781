using System;

namespace Aloha.Automation.Integration.Reflection {
    // ReSharper disable once InconsistentNaming
    public delegate V Function<out V>();
    /// <summary>
    /// T is contravariant and V covariant, so a Function&lt;object, string&gt; can be used where a
    /// Function&lt;string, object&gt; is expected.
    /// </summary>
    public delegate V Function<in T, out V>(T parameter);
    public delegate V Function<in T, in T2, out V>(T parameter1, T2 parameter2);

    public interface IConstructor {
        // WARNING: The parameters here are significant. null is actually not the same as new object[] { null }. If you are
        // getting a TargetParameterCountException, these objects are probably not the right overload for the constructor!
        object Invoke(params object[] parameters);
        /// <summary>
        /// Check these before calling Invoke so the arguments match the intended overload.
        /// </summary>
        IParameterInfo[] GetParameters();
    }
    
    public interface IFieldInfo {
        string Name { get; }
        Type FieldType { get; }
        T GetAttribute<T>() where T : Attribute;
        object GetValue(object instance);
    }
    
    public interface IParameterInfo {
        Type ParameterType { get;}
        string Name { get; }
    }
    
    public interface IPropertyInfo {
        string Name { get; }
        Type PropertyType { get; }
        T GetAttribute<T>() where T : Attribute;
        void SetValue(Object instance, Object value);
        object GetValue(object instance);
    }
    
    public interface IType {
        IFieldInfo GetField(string name);
        IPropertyInfo[] GetProperties();
    }
}
