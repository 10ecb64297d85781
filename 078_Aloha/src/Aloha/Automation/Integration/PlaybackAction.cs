/*
 * Delegate for a playback callback that receives the activity and a DateTime.
 */
using System;

namespace Aloha.Automation.Integration
{
    public delegate void PlaybackAction<T>(T obj, DateTime obj2);
}
