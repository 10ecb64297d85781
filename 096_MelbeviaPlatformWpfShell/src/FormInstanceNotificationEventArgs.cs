using System;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Used to notify subscribers when applets are added or removed from 
	/// the TaskManager's stack featureStack list.
	/// </summary>
	public class FormInstanceNotificationEventArgs : EventArgs
	{
		/// <summary>
		/// May be null when the default constructor is used and FormInstance is never set.
		/// </summary>
		private FormFeatureInstance			m_FormInstance;		// The form instance that was added or removed.
		private FormInstanceNotificationType m_NotificationType;	// Defines if form is added or removed.

		/// <summary>
		/// Defult constructor.  The next two Set methods needs to be called.
		/// </summary>
		public FormInstanceNotificationEventArgs()
		{
			// Left empty here; both properties must be set before the args are raised to handlers.
			m_FormInstance		 = null;
			m_NotificationType = FormInstanceNotificationType.Unknown;
		}
		
		/// <summary>
		/// Conveniece constructor.
		/// </summary>
		/// <param name="formInstance">Instance that was added or removed.</param>
		/// <param name="type">FormInstanceNotificationType enum.</param>
		public FormInstanceNotificationEventArgs( FormFeatureInstance formInstance, FormInstanceNotificationType type )
		{
			m_FormInstance = formInstance;
			m_NotificationType = type;
		}

		/// <summary>
		/// The FormInstance that was added or removed.  Make sure to call this method
		/// if instantiated via the default (no-parameter) constructor.
		/// </summary>
		public FormFeatureInstance FormInstance
		{
			get { return m_FormInstance; }
			set { m_FormInstance = value; }
		}

		/// <summary>
		/// Defines if the form was added or removed.  Make sure to call this method
		/// if instantiated via the default (no-parameter) constructor.
		/// </summary>
		public FormInstanceNotificationType NotificationType
		{
			get { return m_NotificationType; }
			set { m_NotificationType = value; }
		}
	}
}
