/*
 * Adapts a typed playback action to untyped messages. A message is either an EventDto, whose
 * Activity is unwrapped, or the activity itself, and the player acts only when that activity is a
 * T. ShouldPlay answers that type test. Play repeats the test before invoking the action with the
 * event's OccurredOn time, or TimeProvider.Now for a bare activity.
 */
using System;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Framework;
using log4net;

namespace Aloha.Automation.Integration
{
	public class ActivityPlayer<T> : IActivityPlayer where T : class
	{
		private readonly Module m_Product;
		private readonly string m_Description;
		private readonly PlaybackAction<T> m_Action;
		private static readonly ILog Log = LogManager.GetLogger(typeof (ActivityPlayer<>));

		public ActivityPlayer(Module product, PlaybackAction<T> action, string description, params object[] formatParameters)
		{
			// The description is formatted once here, so a description whose placeholders
			// outnumber formatParameters throws FormatException at construction rather than when
			// logging.
			m_Description = string.Format(description, formatParameters);
			m_Product = product;
			m_Action = action;
		}

		public bool ShouldPlay(object message)
		{
			var eventDto = message as EventDto;
			object activity = eventDto != null ? eventDto.Activity : message;
			bool shouldPlay = activity is T;
			Log.DebugFormat("Whether {0} should play {1}: {2}", m_Description, message, shouldPlay);
			return shouldPlay;
		}

		public void Play(object message)
		{
			var eventDto = message as EventDto;
			DateTime timeOccurred = eventDto != null ? eventDto.OccurredOn : TimeProvider.Now;
			object activity = eventDto != null ? eventDto.Activity : message;
			// Play re-checks the type itself, so calling it without ShouldPlay on a mismatched
			// message only logs and does nothing.
			var typedActivity = activity as T;
			if( typedActivity != null )
			{
				Log.DebugFormat("Playing {0} on {1}", m_Description, message);
				m_Action.Invoke(typedActivity, timeOccurred);
			}
			else
			{
				Log.DebugFormat("Activity is not of type {0} so no action will be taken for player {1}", typeof(T).FullName, m_Description);
			}
		}

		/// <summary>
		/// The station or back of house module that this player belongs to
		/// </summary>
		public Module Product
		{
			get { return m_Product; }
		}

		public override string ToString()
		{
			return m_Description;
		}
	}
}
