using System;
using System.Linq;
using System.Reflection;

namespace Fenvivia.Ixtafen.Loyalty.Common
{
    /// <summary>
    /// 
    /// Singleton type used to decorate a class as a singelton pattern.
    /// 
    /// Pass in the singleton type and access the instance property to get/make an instance of a class.
    /// 
    /// Example use:
    ///   Singleton<Factory>.Instance
    /// 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static class Singleton<T> where T : class
    {
        #region Singleton

        private static volatile T _instance;
        private static Object _lock;
        /// <summary>
        /// The lock object is created once in the static constructor, so every thread locks on the
        /// same instance for each T.
        /// </summary>
        static Singleton() => _lock = new Object();
        /// <summary>
        /// Gets an instance of type T, returns an instance of type T (if it's not already instantiated).
        /// If the singleton object does not have a private constructor, and it is not private then this field will throw an exception.
        /// If the object does not have a private constructor, then this field will thrown an exception.
        /// </summary>
        public static T Instance
        {
            get
            {
                // Double-checked locking: the volatile field lets later reads skip the lock, and
                // the second check inside the lock stops two threads from both creating an
                // instance.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            ConstructorInfo ci = null;

                            try
                            {
                                // A public constructor is treated as an error. Throwing it inside
                                // the try wraps it in a second FormatException, with this one as
                                // the inner exception.
                                if (typeof(T).GetConstructors().Count() > 0) throw new FormatException(String.Format("Type {0} has at least one public constructor and cannot be a singleton", typeof(T).Name));
                                ci = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[0], null);
                            }
                            catch (Exception ex)
                            {
                                throw new FormatException("An error occurred creating an instance of type " + typeof(T).Name, ex);
                            }

                            // The type needs a parameterless constructor that is not internal;
                            // protected and private ones both pass this check.
                            if (ci == null || ci.IsAssembly) throw new FormatException(String.Format("Type {0} does not have a private constructor and cannot be a singleton.", typeof(T).Name));
                            _instance = (T)ci.Invoke(null);
                        }
                    }
                }

                return _instance;
            }
        }
        #endregion
    }
}
