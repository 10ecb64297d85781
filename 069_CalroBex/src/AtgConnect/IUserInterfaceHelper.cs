/*
 * Lets a process register its id, name and events, unregister by id, and subscribe to the
 * user-interface-on-top event.
 */
using System;
using TelteBex;

namespace AtgConnect
{
    [Serializable]
    public delegate void UserInterfaceOnTopDel(UserInterfaceInfoArgs args);

    public interface IUserInterfaceHelper
    {
        event UserInterfaceOnTopDel UserInterfaceOnTopEvent;
        
        bool RegisterUserInterfaceDetails(int processId, string processName, AlohaEvent[] alohaEvents);
        bool UnRegisterUserInterfaceDetails(int processId);
    }
}
