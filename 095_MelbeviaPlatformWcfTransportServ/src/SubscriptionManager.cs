namespace Melbevia.Platform.WcfTransport.Server
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    using Melbevia.Platform.Logging;

    /// <summary>
    /// Subscription Manager
    /// </summary>
    public class SubscriptionManager : IDisposable
    {
        /// <summary>
        /// Subscriptions for one callback type, keyed by client id. It keeps its own type so
        /// removal events can name the interface without a lookup.
        /// </summary>
        private class SubscriptionsByClient : Dictionary<Guid, CallbackInfo>
        {
            private Type _callbackInterface;

            public SubscriptionsByClient(Type callbackInterface)
            {
                _callbackInterface = callbackInterface;
            }

            public Type CallbackInterface
            {
                get { return _callbackInterface; }
            }
        }

        /// <summary>
        /// Top level of the registry: callback type to the clients subscribed under it.
        /// </summary>
        private class SubscriptionsByInterface : Dictionary<Type, SubscriptionsByClient>
        {
        }

        #region Events
        /// <summary>
        /// Event raised after adding a client
        /// </summary>
        public event EventHandler<SubscriptionEventArgs> ClientAdded;

        /// <summary>
        /// Event raised after updating a client
        /// </summary>
        public event EventHandler<SubscriptionEventArgs> ClientUpdated;

        /// <summary>
        /// Event raised after removing a client
        /// </summary>
        public event EventHandler<SubscriptionEventArgs> ClientRemoved;
        #endregion

        #region Private Members

        /// <summary>
        /// The singleton
        /// </summary>
        private static SubscriptionManager _instance;

        /// <summary>
        /// Reference to the subscription collections
        /// </summary>
        private SubscriptionsByInterface _subscriptions = new SubscriptionsByInterface();

        /// <summary>
        /// Logger
        /// </summary>
        private ILogger _logger;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        private SubscriptionManager() {}

        /// <summary>
        /// Singleton Instance
        /// </summary>
        /// <value>The instance.</value>
        public static SubscriptionManager Instance
        {
            get
            {
                // Created on first access.
                if (_instance == null)
                {
                    _instance = new SubscriptionManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Clears the singleton
        /// </summary>
        public static void ClearSingleton()
        {
            // Disposing closes every subscribed channel before the reference is dropped. The next
            // Instance call builds an empty registry.
            if (_instance != null)
            {
                _instance.Dispose();
            }

            _instance = null;
        }

        /// <summary>
        /// Adds a client.  If the client ID already exists, overwrites the client.
        /// </summary>
        /// <param name="clientId">The client id.</param>
        /// <param name="callbackType">The type of the actual callback channel.</param>
        /// <param name="callback">The callback object.</param>
        public void AddClient(Guid clientId, Type callbackType, object callback)
        {
            AddClient(clientId, null, callbackType, callback);
        }

        /// <summary>
        /// Adds a client.  If the client ID already exists, overwrites the client.
        /// </summary>
        /// <param name="clientId">The client id.</param>
        /// <param name="clientTag">The client tag.</param>
        /// <param name="callbackType">The type of the actual callback channel.</param>
        /// <param name="callback">The callback object.</param>
        public void AddClient(Guid clientId, string clientTag, Type callbackType, object callback)
        {
            // Add and update events are raised and logged while the lock is held, so handlers run
            // under it. Inside a WCF operation the callback must implement IChannel or the casts
            // below throw. Each call attaches another pair of Faulted and Closing handlers.
            lock (_subscriptions)
            {
                // Get interface collection
                SubscriptionsByClient clientSubscriptions = GetSubscriptionsByInterface(callbackType);

                if (clientSubscriptions != null)
                {
                    // A client id holds at most one entry per callback type. A repeat call
                    // replaces the CallbackInfo, tag included, and raises ClientUpdated instead of
                    // ClientAdded.
                    if (!clientSubscriptions.ContainsKey(clientId))
                    {
                        // Add it
                        clientSubscriptions.Add(clientId, new CallbackInfo(clientId, clientTag, callback));

                        FireClientAddedEvent(clientId, clientTag, callbackType);

                        if (!string.IsNullOrEmpty(clientTag))
                        {
                            Log.Info("Subscription added for Client {0}:{1} and Interface Type {2}", clientTag, clientId, callbackType.Name);
                        }
                        else
                        {
                            Log.Info("Subscription added for Client {0} and Interface Type {1}", clientId, callbackType.Name);
                        }
                    }
                    else
                    {
                        // Update it with new callback
                        clientSubscriptions[clientId] = new CallbackInfo(clientId, clientTag, callback);
                        
                        FireClientUpdatedEvent(clientId, clientTag, callbackType);

                        if (!string.IsNullOrEmpty(clientTag))
                        {
                            Log.Info("Subscription updated for Client {0}:{1} and Interface Type {2}", clientTag, clientId, callbackType.Name);
                        }
                        else
                        {
                            Log.Info("Subscription updated for Client {0} and Interface Type {1}", clientId, callbackType.Name);
                        }
                    }

                    // WCF only - watch to see if callback has faulted
                    if (OperationContext.Current != null)
                    {
                        // Hook up faulting and closing events to automatically remove the callback obj from the collection when it happens
                        ((IChannel)callback).Faulted += new EventHandler(CallbackChannel_Faulted);
                        ((IChannel)callback).Closing += new EventHandler(CallbackChannel_Closing);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a client.  If the client doesn't exist, silently does nothing.
        /// </summary>
        /// <param name="clientId">The client id.</param>
        public void RemoveClient(Guid clientId)
        {
            lock (_subscriptions)
            {
                // A client id can be registered under several callback types. It is removed from
                // every one of them.
                foreach (SubscriptionsByClient subscriptionsByInterface in _subscriptions.Values)
                {
                    if (subscriptionsByInterface.ContainsKey(clientId))
                    {
                        string clientTag = subscriptionsByInterface[clientId].ClientTag;

                        if (!string.IsNullOrEmpty(clientTag))
                        {
                            Log.Info("Removing Client {0}:{1} Subscription", clientTag, clientId);
                        }
                        else
                        {
                            Log.Info("Removing Client {0} Subscription", clientId);
                        }

                        CallbackInfo callbackInfo = subscriptionsByInterface[clientId];
                        
                        // Close raises the channel's Closing event. Its handler re-enters this
                        // lock on the same thread, since Monitor locks are reentrant, and may
                        // already have removed the entry and raised ClientRemoved.
                        CloseChannel(callbackInfo.CallbackObject);

                        // Make sure it still exists, closing channel might remove it
                        if (subscriptionsByInterface.ContainsKey(clientId))
                        {
                            subscriptionsByInterface.Remove(clientId);

                            // Reports the interface stored on the collection, because RemoveClient
                            // takes no type.
                            FireClientRemovedEvent(clientId, clientTag, subscriptionsByInterface.CallbackInterface);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears all subscribers.
        /// </summary>
        public void ClearAllSubscriptions()
        {
            lock (_subscriptions)
            {
                Log.Debug("Clearing all subscriptions");

                // Both levels are copied: closing a channel fires Closing, whose handler removes
                // entries and looks the channel's runtime type up, which adds a collection for that
                // type where the runtime type is not the callback interface (under Mono it is a
                // generated class).
                foreach (SubscriptionsByClient subscriptionsByInterface in new List<SubscriptionsByClient>(_subscriptions.Values))
                {
                    List<CallbackInfo> subscribersCopy = new List<CallbackInfo>(subscriptionsByInterface.Values);

                    foreach (CallbackInfo subscriberInfo in subscribersCopy)
                    {
                        // Entries are removed only through that Closing handler. Callbacks that
                        // are not IChannel are skipped by CloseChannel and stay in the collection.
                        CloseChannel(subscriberInfo.CallbackObject);
                    }
                }
            }
        }

        /// <summary>
        /// Count of Callbacks
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;

                lock (_subscriptions)
                {
                    foreach (SubscriptionsByClient subscriptionsByInterface in _subscriptions.Values)
                    {
                        // A client subscribed under two callback types counts twice here.
                        count += subscriptionsByInterface.Count;
                    }
                }

                return count;
            }
        }


        /// <summary>
        /// Count of Callbacks by Type
        /// </summary>
        /// <param name="key">Callback Type</param>
        public int GetCount(Type key)
        {
            int count = 0;

            lock (_subscriptions)
            {
                SubscriptionsByClient subscriptionsByInterface = GetSubscriptionsByInterface(key);

                if (subscriptionsByInterface != null)
                {
                    count = subscriptionsByInterface.Count;
                }
            }

            return count;
        }

        /// <summary>
        /// Gets the <see cref="System.Object"/> with the specified client id.
        /// </summary>
        public object this[Guid clientId, Type callbackType]
        {
            get
            {
                object result = null;

                lock (_subscriptions)
                {
                    SubscriptionsByClient clientSubscriptions = GetSubscriptionsByInterface(callbackType);

                    // Returns null both for an unknown client and for a client whose callback object
                    // is null.
                    if (clientSubscriptions != null && clientSubscriptions.ContainsKey(clientId))
                    {
                        result = clientSubscriptions[clientId].CallbackObject;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the callback channel for a client, or null if not found
        /// </summary>
        /// <param name="clientTag">The client tag.</param>
        /// <param name="callbackType">Type of the callback.</param>
        public CallbackInfo GetCallbackInfoForClient(string clientTag, Type callbackType)
        {
            CallbackInfo info = null;

            lock (_subscriptions)
            {
                SubscriptionsByClient clientSubscriptions = GetSubscriptionsByInterface(callbackType);

                if (clientSubscriptions != null)
                {
                    foreach (KeyValuePair<Guid, CallbackInfo> pair in clientSubscriptions)
                    {
                        // String equality, first match in dictionary order. A null tag matches the
                        // first client added without a tag. Duplicate tags return only one client.
                        if (pair.Value.ClientTag == clientTag)
                        {
                            info = pair.Value;
                            break;
                        }
                    }
                }
            }

            return info;
        }

        /// <summary>
        /// Gets a List of all callback objects that match the specified type
        /// </summary>
        public ReadOnlyCollection<object> this[Type callbackType]
        {
            get
            {
                lock (_subscriptions)
                {
                    SubscriptionsByClient clientSubscriptions = GetSubscriptionsByInterface(callbackType);

                    if (clientSubscriptions != null)
                    {
                        // Copy the callback objects
                        List<object> list = new List<object>();

                        foreach (CallbackInfo callbackInfo in clientSubscriptions.Values)
                        {
                            list.Add(callbackInfo.CallbackObject);
                        }

                        // The list is a copy, so clients added or removed later do not change what the
                        // caller holds.
                        return new ReadOnlyCollection<object>(list);
                    }
                    else
                    {
                        // Return an empty list
                        return new ReadOnlyCollection<object>(new List<object>());
                    }
                }
            }
        }

        /// <summary>
        /// Returns a snapshot of client id and callback pairs for one type. Later changes to the
        /// registry do not affect it.
        /// </summary>
        public IEnumerable<KeyValuePair<Guid, object>> GetEnumerator(Type callbackType)
        {
            lock (_subscriptions)
            {
                SubscriptionsByClient clientSubscriptions = GetSubscriptionsByInterface(callbackType);

                if (clientSubscriptions != null)
                {
                    // Copy the callback objects
                    List<KeyValuePair<Guid, object>> list = new List<KeyValuePair<Guid, object>>();

                    foreach (CallbackInfo callbackInfo in clientSubscriptions.Values)
                    {
                        list.Add(new KeyValuePair<Guid, object>(callbackInfo.ClientId, callbackInfo.CallbackObject));
                    }

                    return new ReadOnlyCollection<KeyValuePair<Guid, object>>(list);
                }
                else
                {
                    // Return an empty list
                    return new ReadOnlyCollection<KeyValuePair<Guid, object>>(new List<KeyValuePair<Guid, object>>());
                }
            }
        }

        /// <summary>
        /// Gets or creates the lookup of subscriptions by interface
        /// </summary>
        /// <param name="key">The key.</param>
        private SubscriptionsByClient GetSubscriptionsByInterface(Type key)
        {
            SubscriptionsByClient subscriptionsByInterface = null;

            // Never returns null. Looking up an unknown type, even from a read such as GetCount,
            // adds an empty collection for that type.
            if (_subscriptions.ContainsKey(key))
            {
                // The dictionary of subscribers by clientId for this type exists
                subscriptionsByInterface = _subscriptions[key];
            }
            else
            {
                // There are no subscribers for this type
                subscriptionsByInterface = new SubscriptionsByClient(key);
                _subscriptions.Add(key, subscriptionsByInterface);
            }

            return subscriptionsByInterface;
        }

        /// <summary>
        /// Handles the Faulted event of the CallbackChannel control.
        /// </summary>
        private void CallbackChannel_Faulted(object sender, EventArgs e)
        {
            RemoveClientByCallbackObject(sender, "Faulted");
        }

        /// <summary>
        /// Handles the Closing event of the CallbackChannel control.
        /// </summary>
        private void CallbackChannel_Closing(object sender, EventArgs e)
        {
            RemoveClientByCallbackObject(sender, "Closing");
        }

        /// <summary>
        /// Find a client based on a callback object and remove it
        /// </summary>
        /// <param name="callback">The callback.</param>
        private void RemoveClientByCallbackObject(object callback, string reason)
        {
            // The runtime type of the channel is the lookup key. Automatic removal therefore only
            // finds entries added with a callbackType equal to callback.GetType().
            Type callbackType = callback.GetType();

            lock (_subscriptions)
            {
                SubscriptionsByClient subscriptionsByInterface = GetSubscriptionsByInterface(callbackType);
                
                // Matches are collected first because removing from a Dictionary while enumerating
                // it throws InvalidOperationException.
                List<CallbackInfo> removed = new List<CallbackInfo>();

                foreach (KeyValuePair<Guid, CallbackInfo> pair in subscriptionsByInterface)
                {
                    // Reference comparison on object. One channel registered under several client
                    // ids removes all of those ids.
                    if (pair.Value.CallbackObject == callback)
                    {
                        removed.Add(pair.Value);
                    }
                }

                foreach (CallbackInfo callbackInfo in removed)
                {
                    subscriptionsByInterface.Remove(callbackInfo.ClientId);

                    FireClientRemovedEvent(callbackInfo.ClientId, callbackInfo.ClientTag, callbackType);

                    if (!string.IsNullOrEmpty(callbackInfo.ClientTag))
                    {
                        Log.Info("Callback channel removed for Client {0}:{1}, Interface {2} - Reason: {3}", 
                            callbackInfo.ClientTag, callbackInfo.ClientId, callbackType.Name, reason);
                    }
                    else
                    {
                        Log.Info("Callback channel removed for Client {0}, Interface {1} - Reason: {2}", 
                            callbackInfo.ClientId, callbackType.Name, reason);
                    }
                }
            }
        }

        /// <summary>
        /// Fires the client added event.
        /// </summary>
        /// <param name="clientId">The client id.</param>
        /// <param name="callbackInterface">The callback interface.</param>
        private void FireClientAddedEvent(Guid clientId, string clientTag, Type callbackInterface)
        {
            if (ClientAdded != null)
            {
                ClientAdded(this, new SubscriptionEventArgs(clientId, clientTag, callbackInterface));
            }
        }

        /// <summary>
        /// Fires the client updated event.
        /// </summary>
        /// <param name="clientId">The client id.</param>
        /// <param name="callbackInterface">The callback interface.</param>
        private void FireClientUpdatedEvent(Guid clientId, string clientTag, Type callbackInterface)
        {
            if (ClientUpdated != null)
            {
                ClientUpdated(this, new SubscriptionEventArgs(clientId, clientTag, callbackInterface));
            }
        }

        /// <summary>
        /// Fires the client removed event.
        /// </summary>
        /// <param name="clientId">The client id.</param>
        /// <param name="callbackInterface">The callback interface.</param>
        private void FireClientRemovedEvent(Guid clientId, string clientTag, Type callbackInterface)
        {
            if (ClientRemoved != null)
            {
                ClientRemoved(this, new SubscriptionEventArgs(clientId, clientTag, callbackInterface));
            }
        }

        /// <summary>
        /// Closes the channel
        /// </summary>
        /// <param name="channel">The channel.</param>
        private void CloseChannel(object channel)
        {
            // callback instance may not be an IChannel if called in the same process as the client - in which case just ignore it!
            if (channel != null && channel is IChannel)
            {
                // Two seconds. A slow or dead client makes Close throw TimeoutException rather
                // than blocking shutdown.
                TimeSpan closeTimeout = new TimeSpan(0, 0, 2);

                // Communication and timeout failures abort the channel and are swallowed, so one
                // bad client does not stop the loop over the others.
                try
                {
                    ((IChannel)channel).Close(closeTimeout);
                }
                catch (CommunicationException)
                {
                    ((IChannel)channel).Abort();
                }
                catch (TimeoutException)
                {
                    ((IChannel)channel).Abort();
                }
                catch (Exception)
                {
                    ((IChannel)channel).Abort();
                    // Any other exception still aborts the channel first, then propagates to the
                    // caller. Inside ClearAllSubscriptions that ends the loop for the remaining
                    // channels.
                    throw;
                }
            }
        }

        /// <summary>
        /// Clear all subscriptions
        /// </summary>
        public void Dispose()
        {
            // Only closes channels. The instance stays reachable through Instance until
            // ClearSingleton sets it to null.
            ClearAllSubscriptions();
        }

        private ILogger Log
        {
            get
            {
                // Fetched on first use rather than in the constructor.
                if (_logger == null)
                {
                    _logger = LoggingFactory.GetLogger();
                }

                return _logger;
            }
        }
    }
}
