namespace AtgConnect
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using TelteBex;

    using Newtonsoft.Json;

    public abstract class OpsBase : MarshalByRefObject, IDisposable, IOpsBase
    {
        protected static ILogWriter Debout { get { return AlohaEntities.Debout; } }
        protected COMEnums _enumVal;
        private bool _disposed = false;
        protected AlohaFOHLib.FenviviaObject m_FenviviaObject;

        /// <summary>
        /// The child objects owned by this object, disposed together with it
        /// </summary>
        public List<OpsBase> NestedOps
        {
            get { return _nestedOps; }
        }
        private List<OpsBase> _nestedOps = new List<OpsBase>();

        /// <summary>
        /// Assigns a unique id and registers the object with the entity registry
        /// </summary>
        private OpsBase()
        {
            UUID = Guid.NewGuid().ToString();
            // Registration happens in the constructor, so every instance, even one whose derived
            // constructor later throws, is held by the registry until disposed.
            AlohaEntities.Instance.AddOpsObject(this);
        }

        /// <summary>
        /// Used for creating objects from new
        /// </summary>
        /// <param name="id">The id of the underlying object</param>
        /// <param name="enumVal">The type of the underlying object</param>
        public OpsBase(int id, COMEnums enumVal)
            :
                this()
        {
            Id = id;
            _enumVal = enumVal;
            // A null object makes GetFenviviaObject search the depot by type and id each time.
            m_FenviviaObject = null;
        }

        /// <summary>
        /// Used for creating objects that wrap an existing object
        /// </summary>
        /// <param name="id">The id of the underlying object</param>
        /// <param name="fenviviaObject">The object representing the underlying object</param>
        public OpsBase(int id, AlohaFOHLib.FenviviaObject fenviviaObject)
            :
                this()
        {
            Id = id;
            // The type is left at its default here, so GetFenviviaObject depends on this object not
            // being cleared.
            m_FenviviaObject = fenviviaObject;
        }

        /// <summary>
        /// Always returns null to signal that this object will remain with the remotting infrastructure untill it is disconnected
        /// </summary>
        /// <returns>null</returns>
        public override Object InitializeLifetimeService()
        {
            // A null lease means the object never expires on its own; it stays reachable until
            // Disconnect is called, so every instance must be disposed.
            return null;
        }

        /// <summary>
        /// Removes the object from the remoting infrastructure so it can be garbage collected
        /// </summary>
        private void Disconnect()
        {
            // Remove us from the remoting interface or else we will stay here forever
            try
            {
                System.Runtime.Remoting.RemotingServices.Disconnect(this);
            }
            catch (Exception e)
            {
                AlohaEntities.Debout.WriteException("OpsBase.Disconnect", e);
            }

            foreach (OpsBase opsBase in NestedOps)
            {
                // Each child's Dispose must not add to or remove from this list, or the foreach
                // enumeration throws.
                opsBase.Dispose();
                Thread.Sleep(0);
            }

            NestedOps.Clear();
        }

        /// <summary>
        /// Disposes the connection abd removes it from the remoting infrastructure
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Cleans any resources that are no longer required
        /// </summary>
        /// <param name="disposing">Are we being disposed</param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Children are disposed inside Disconnect, so a child's own Dispose runs before this
            // object is removed from the registry.
            Disconnect();

            AlohaEntities.Instance.RemoveOpsObject(this);

            // The flag is set only after cleanup, so a Dispose call made while cleanup is still
            // running would pass the check and repeat it.
            _disposed = true;
        }

        protected bool Disposed { get { return _disposed; } }

        public int Id { get; protected set; }

        public string UUID { get; private set; }

        /// <summary>
        /// Call get object with our object id
        /// </summary>
        /// <returns></returns>
        protected virtual AlohaFOHLib.FenviviaObject GetFenviviaObject()
        {
            if (m_FenviviaObject != null)
            {
                return m_FenviviaObject;
            }
            else
            {
                // Looked up again on every call when no object was supplied; First() is taken
                // without a count check, so the lookup is expected to match at least one object.
                return AlohaEntities.Instance.FenviviaDepot.FindObjectFromId((int)_enumVal, Id).First();
            }
        }

        protected void ClearFenviviaObject()
        {
            // After clearing, later calls look the object up by _enumVal and Id.
            m_FenviviaObject = null;
        }

        /// <summary>
        /// Call get object with an object type and/or id
        /// </summary>
        /// <param name="objType"></param>
        /// <returns></returns>
        protected virtual AlohaFOHLib.FenviviaObject GetOtherFenviviaObject(TelteBex.COMEnums objType, int id)
        {
            return AlohaEntities.Instance.FenviviaDepot.FindObjectFromId((int)objType, id).First();
        }

        /// <summary>
        /// Find a nested object of the given type by ID
        /// </summary>
        /// <param name="searchId"></param>
        /// <returns></returns>
        protected T FindNestedOpsById<T>(int searchId) where T : OpsBase
        {
            foreach (OpsBase op in NestedOps)
            {
                if (op is T && op.Id == searchId)
                {
                    return (T)op;
                }
            }

            // Returns null when no child matches both the type and the id; the first match wins if
            // several do.
            return null;
        }
    }
}
