using System;
using System.Threading;

namespace log4net.Util
{
	/// <summary>
	/// Per thread properties for repository
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class is a specialization of the <see cref="ContextPropertiesBase"/> class for
	/// per thread properties.
	/// </para>
	/// <para>
	/// Unlike the <see cref="GlobalContextProperties"/>
	/// this class does not expose a static singleton . To access the
	/// instance of this class use the <see cref="ThreadContext.Properties"/>
	/// static property on the <see cref="ThreadContext"/> class.
	/// </para>
	/// <para>
	/// Values are stored in a local thread variable local to the current
	/// thread. They be will available to all code executing on this thread.
	/// As soon as the thread is ended any properties in this collection
	/// are lost.
	/// </para>
	/// </remarks>
	public sealed class ThreadContextProperties : ContextPropertiesBase
	{
		/// <summary>
		/// One slot is shared by every instance, but Thread.GetData and SetData keep a separate
		/// value per thread, so each thread sees only its own dictionary.
		/// </summary>
		private static readonly LocalDataStoreSlot s_threadLocalSlot = Thread.AllocateDataSlot();

		internal ThreadContextProperties()
		{
		}

		#region Public Instance Properties

		/// <summary>
		/// Gets or sets the value of a property
		/// </summary>
		/// <value>
		/// The value for the property with the specified key
		/// </value>
		/// <remarks>
		/// <para>
		/// Get or set the property value for the <paramref name="key" /> specified.
		/// This property is the indexer for the <see cref="ThreadContextProperties" />
		/// class in C#. This specifies the default access method.
		/// Thus you can write code such as :
		/// </para>
		/// <para>
		/// <c>ThreadContext.Properties["mykey"] = "myvalue";</c>
		/// </para>
		/// </remarks>
		public override object this[string key]
		{
			get
			{
				// Passing false means a read never allocates a dictionary. A thread that has set
				// nothing gets null for every key.
				PropertiesDictionary properties = this.GetProperties(false);
				if (properties != null)
				{
					return properties[key];
				}

				return null;
			}
			set
			{
				// Passing true means the first write on a thread creates and stores that thread's
				// dictionary.
				this.GetProperties(true)[key] = value;
			}
		}

		#endregion

		#region Public Instance Methods

		/// <summary>
		/// Remove a property
		/// </summary>
		/// <param name="key">the key for the entry to remove</param>
		/// <remarks>
		/// Removing a property on a thread that does not already have its own
		/// properties has no effect.
		/// </remarks>
		public void Remove(string key)
		{
			// Passing false keeps a remove on a thread with no dictionary from creating an empty
			// one just to remove from it.
			PropertiesDictionary properties = this.GetProperties(false);
			if (properties != null)
			{
				properties.Remove(key);
			}
		}

		/// <summary>
		/// Clear all properties
		/// </summary>
		/// <remarks>
		/// <para>
		/// Clearing the properties on a thread that does not already have its own
		/// properties has no effect.
		/// </para>
		/// </remarks>
		public void Clear()
		{
			// As in Remove, a thread with no dictionary is left without one.
			PropertiesDictionary properties = this.GetProperties(false);
			if (properties != null)
			{
				properties.Clear();
			}
		}
		#endregion

		#region Private Instance Methods

		/// <summary>
		/// Get the PropertiesDictionary stored in the ThreadLocalSlot for this thread.
		/// </summary>
		/// <param name="create">flag to indicate whether to create the
		/// properties set if it does not exist.</param>
		/// <returns>the properties for this thread</returns>
		/// <remarks>
		/// <para>
		/// The collection returned is only to be used on the calling thread.
		/// </para>
		/// <para>
		/// If <paramref name="create"/> is set to <c>true</c> and this thread has no
		/// <see cref="PropertiesDictionary"/> yet, a new empty one is created, stored
		/// for the thread and returned.
		/// </para>
		/// <para>
		/// If <paramref name="create"/> is set to <c>false</c> then the previously
		/// created <see cref="PropertiesDictionary"/> is returned, or <c>null</c> if
		/// there is none.
		/// </para>
		/// </remarks>
		internal PropertiesDictionary GetProperties(bool create)
		{
			// The slot is private to this class and only ever set below, so the cast always sees a
			// PropertiesDictionary or null.
			PropertiesDictionary props = (PropertiesDictionary)Thread.GetData(s_threadLocalSlot);

			// An existing dictionary is returned as is and never replaced. A new one is made only
			// when asked for and missing.
			if (props == null && create)
			{
				props = new PropertiesDictionary();
				Thread.SetData(s_threadLocalSlot, props);
			}

			return props;
		}
		#endregion
	}
}
