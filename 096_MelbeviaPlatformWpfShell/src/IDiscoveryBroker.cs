using System;
using System.Collections.Generic;

namespace Melbevia.Platform.WpfShell
{
    /// <summary>
    /// IDiscoveryBroker describes a provider of implementation independence by helping with the discovery of expected and required interfaces.
    /// </summary>
    public interface IDiscoveryBroker
    {
        /// <summary>
        /// Registers the interface.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="interfaceType">Interface type.</param>
        void RegisterInterface(object sender, Type interfaceType);

        /// <summary>
        /// Registers the interfaces.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="interfaceTypes">Interface.</param>
        void RegisterInterfaces(object sender, IList<Type> interfaceTypes);   

        /// <summary>
        /// Gets the count for interface.
        /// </summary>
        /// <param name="interfaceType">Interface type.</param>
        /// <returns>Object count.</returns>
        int GetCountForInterface(Type interfaceType);
        
        /// <summary>
        /// Gets the objects for interface.
        /// </summary>
        /// <param name="interfaceType">Interface type.</param>
        /// <returns>Object.</returns>
        IList<object> GetObjectsForInterface(Type interfaceType);        
    }
}
