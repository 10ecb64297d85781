/*
 * Abstract base for a loyalty provider's view model. Subclasses supply the tabs, a
 * connection-details control and the start and stop behaviour. The helpers here build a
 * HostMessageVM in the chosen format and pass it to the owning MainWindowVM.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using AtgUX;

namespace ObdaTia.Core
{
    public abstract class LoyaltyVM : BindableObject
    {
        protected LoyaltyVM(MainWindowVM mainWindow)
        {
            MainWindow = mainWindow;
        }

        public abstract IEnumerable<LoyaltyTab> LoyaltyTabs { get; }
        public abstract UserControl ConnectionDetails { get; }
        protected MainWindowVM MainWindow { get; private set; }
        
        public abstract void StartListening();
        public abstract void StopListening();
        /// <summary>
        /// The setter is internal so that LoyaltyServerBase can change it from its listener thread.
        /// </summary>
        public abstract bool IsRunning { get; internal set; }

        public virtual void AddHostMessage(HostMessageVM hostMessage)
        {
            MainWindow.AddHostMessage(hostMessage);
        }

        /// <summary>
        /// Stores the details unchanged and then adds the metadata in argument order; the other
        /// helpers follow the same order but format the details first.
        /// </summary>
        public virtual void AddHostMessage(HostMessageVM.HostMessageType messageType, string details, params object [] metaData)
        {
            var hostMessage = new HostMessageVM(messageType);
            hostMessage.MessageDetails = details;
            hostMessage.AddMetaData(metaData);
            MainWindow.AddHostMessage(hostMessage);
        }

        /// <summary>
        /// Malformed XML makes parsing throw before the message reaches MainWindow, so nothing is
        /// added.
        /// </summary>
        public virtual void AddHostXMLMessage(HostMessageVM.HostMessageType messageType, string details, params object [] metaData)
        {
            var hostMessage = new HostMessageVM(messageType);
            hostMessage.SetXMLDetails(details);
            hostMessage.AddMetaData(metaData);
            MainWindow.AddHostMessage(hostMessage);
        }

        public virtual void AddHostObjectMessage(HostMessageVM.HostMessageType messageType, object details, params object[] metaData)
        {
            var hostMessage = new HostMessageVM(messageType);
            hostMessage.SetObjectDetails(details);
            hostMessage.AddMetaData(metaData);
            MainWindow.AddHostMessage(hostMessage);
        }

        /// <summary>
        /// Messages built from an exception are always of type Error.
        /// </summary>
        public virtual void AddHostExceptionMessage(System.Exception details, params object[] metaData)
        {
            var hostMessage = new HostMessageVM(HostMessageVM.HostMessageType.Error);
            hostMessage.SetExceptionDetails(details);
            hostMessage.AddMetaData(metaData);
            MainWindow.AddHostMessage(hostMessage);
        }
    }
}
