/*
 * Base for activity DTOs, giving each a 10-second timeout and the Aloha module as product unless a
 * subclass overrides them; the two empty abstract subclasses add only type distinctions.
 */
using System;

namespace Aloha.Automation.Integration.Dtos
{
	[Serializable]
	public abstract class ActivityDto : DataTransferObject, ITimeoutActivityDto
	{
		private const int m_TimeoutSeconds = 10;

	    virtual public int TimeoutSeconds
		{
			get { return m_TimeoutSeconds; }
		}

		public virtual Module Product
		{
			get { return Module.Aloha; }
		}
	}

	[Serializable]
	public abstract class NonPlayingActivityDto : ActivityDto
	{
		
	}

	[Serializable]
	public abstract class NonPlayingNonVerifyingActivityDto : NonPlayingActivityDto
	{

	}
}
