/*
 * Contract for an object that decides whether a message is meant for it, plays it, and names its
 * Module.
 */
using System;

namespace Aloha.Automation.Integration
{
    public interface IActivityPlayer
    {
        bool ShouldPlay(Object message);

        void Play(Object message);

        Module Product { get; }
    }
}
