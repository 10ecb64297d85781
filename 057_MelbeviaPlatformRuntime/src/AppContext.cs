/*
 * Keeps one process-wide store of objects keyed by string, backed by a Hashtable and reached
 * through GetContext, which creates the single instance on first use. Each key is bound to a type:
 * storing, reading or removing with an incompatible type throws InvalidOperationException instead
 * of changing the store.
 */
using System;
using System.Collections;

namespace Melbevia.Platform.Runtime
{		
	public class AppContext
	{
		static AppContext	s_AppContext;
		Hashtable			m_ObjectStore;
		
		private AppContext()
		{
			m_ObjectStore = new Hashtable();
		}

		/// <summary>
		/// A null value removes the key if present and does nothing otherwise. A non-null value
		/// replaces an existing entry only when the stored object's type matches; storing an int
		/// over a string throws and the string stays.
		/// </summary>
		public void SetObject(string objectKey, object value)
		{
			if (m_ObjectStore.Contains(objectKey))
			{
				if (value == null)
				{
					m_ObjectStore.Remove(objectKey);
				}
				else
				{
					object currObject = m_ObjectStore[objectKey];
					// The check runs from the stored type toward the new one, so a stored
					// ArrayList may be replaced by an object of exact type object, but not the
					// other way round.
					if (!IsTheSameType(currObject.GetType(), value.GetType()))
					{
						throw new InvalidOperationException(string.Format("Error in AppContext.SetObject. Object with a key of {0} already exists as a different type", objectKey.ToString()));
					}
				}
			}
			if (value != null)
			{
				m_ObjectStore[objectKey] = value;
			}
		}

		/// <summary>
		/// Returns null for a missing key, so callers cannot tell that apart from a value that was
		/// never stored.
		/// </summary>
		public object GetObject(string objectKey, Type requestedType)
		{
			if (m_ObjectStore.Contains(objectKey))
			{
				object currObject = m_ObjectStore[objectKey];
				if (IsTheSameType(currObject.GetType(), requestedType))
				{
					return currObject;
				}
				throw new InvalidOperationException(string.Format("Error in AppContext.GetObject. Object with a key of {0} does not match the requested type. Current type:{1}, Requested type: {2}", objectKey.ToString(), currObject.GetType(), requestedType));
			}
			return null;
		}

		/// <summary>
		/// A missing key is silently ignored; a mismatched type throws and keeps the entry.
		/// </summary>
		public void RemoveObject(string objectKey, Type requestedType)
		{
			if (m_ObjectStore.Contains(objectKey))
			{
				object currObject = m_ObjectStore[objectKey];
				if (IsTheSameType(currObject.GetType(), requestedType))
				{
					m_ObjectStore.Remove(objectKey);
				}
				else
				{
					throw new InvalidOperationException(string.Format("Error in AppContext.RemoveObject. Object with a key of {0} does not match the requested type. Current type:{1}, Requested type: {2}", objectKey.ToString(), currObject.GetType(), requestedType));
				}
			}
		}
		
		public void ClearAllObjects()
		{
			m_ObjectStore.Clear();
		}
		
		public int Count
		{
			get
			{
				return m_ObjectStore.Count;
			}
		}
		
		/// <summary>
		/// True when currType equals compareType, derives from it, or implements it. For example,
		/// string against object passes IsSubclassOf, while ArrayList against IList only passes the
		/// IsAssignableFrom test.
		/// </summary>
		static bool IsTheSameType(Type currType, Type compareType)
		{
			bool isTheSame = false;
			if (currType.Equals(compareType))
			{
				isTheSame = true;
			}
			else if(currType.IsSubclassOf(compareType))
			{
				isTheSame = true;
			}
			else if (compareType.IsAssignableFrom(currType))
			{
				isTheSame = true;
			}
			return isTheSame;
		}
		
		public static AppContext GetContext()
		{
			if (s_AppContext == null)
			{
				s_AppContext = new AppContext();
			}
			return s_AppContext;
		}
	}
}
