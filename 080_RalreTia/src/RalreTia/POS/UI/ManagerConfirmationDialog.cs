using System;
using System.Windows.Forms;
using System.Threading;
using Amib.Threading;

using AtgConnect;
using TelteBex;

namespace RalreTia.POS.UI
{
	/*
	 * Usage:
	 *	1. Create a new instance of ManagerConfirmationDialog providing the necessary parameters.
	 *  2. Attach an event handler to the DialogClosed event to be notified when the dialog has been closed.
	 *  3. Call StartDialog to start the dialog process.
	 */

    [System.Runtime.InteropServices.ComVisible(false)]
	public class ManagerConfirmationDialog : MarshalByRefObject, AtgConnect.IManagerConfirmationDialogCallback
	{
		#region Member Variables

		/// <summary>
		/// Each event keeps its own delegate field so the custom add and remove accessors can
		/// combine handlers and InvokeCallbacks can call them directly.
		/// </summary>
		ManagerConfirmationDialogClosedDelegate		m_DialogClosed;
		ManagerConfirmationDialogAbortedDelegate	m_DialogAborted;
		ITerminalOps								m_TerminalOps;
		ILogWriter									m_LogWriter;
		ManagerFunctionTypes						m_RequiredAccessLevel;
		string										m_Caption;
		object										m_Tag;

		#endregion

		#region Events

		public event ManagerConfirmationDialogClosedDelegate DialogClosed
		{
			add		{ m_DialogClosed += value; }
			remove	{ m_DialogClosed -= value; }
		}

		public event ManagerConfirmationDialogAbortedDelegate DialogAborted
		{
			add		{ m_DialogAborted += value; }
			remove	{ m_DialogAborted -= value; }
		}
		#endregion

		#region Properties

		public ITerminalOps TerminalOps				{ get{ return m_TerminalOps; } private set{ m_TerminalOps = value; } }
		public ILogWriter LogWriter					{ get{ return m_LogWriter; } private set{ m_LogWriter = value; } }
		public ManagerFunctionTypes RequiredAccessLevel	{ get{ return m_RequiredAccessLevel; } set{ m_RequiredAccessLevel = value; } }
		public string	Caption						{ get{ return m_Caption; } set{ m_Caption = value; } }
		public object	Tag							{ get{ return m_Tag; } set{ m_Tag = value; } }

		#endregion

        #region Construction and Finalization

		/// <summary>
		/// A null terminalOps throws at once, while a null logWriter is swapped for a NullLogWriter
		/// so logging never needs a null check later.
		/// </summary>
		public ManagerConfirmationDialog( ITerminalOps terminalOps, ILogWriter logWriter )
		{
			if( terminalOps == null ) {
				throw new System.ArgumentNullException( "terminalOps" );
			}
			LogWriter			= ( logWriter != null ) ? logWriter : new NullLogWriter();
			TerminalOps			= terminalOps;

			// The default access level is fully enabled
			RequiredAccessLevel = unchecked( (ManagerFunctionTypes)( -1 ) );
		}

		private void LogException( string method, Exception e )
		{
			if( LogWriter != null ) {
				LogWriter.WriteException( "ManagerConfirmationDialog."+method, e );
			}
		}

        #endregion

		#region Public Methods

		/// <summary>
		/// The dialog runs on a new thread so the caller returns at once; only the thread start
		/// failing is logged here, and the outcome always arrives through DialogClosed or
		/// DialogAborted.
		/// </summary>
		public void StartDialog()
		{
            try
            {
                // Run the dialog in a new thread
                var thread = new Thread(ShowDialogThread);
                thread.Name = "ManagerConfirmationDialog";
                thread.Start();
            }
            catch (Exception e)
            {
                LogException("StartDialog", e);
            }
		}

		/// <summary>
		/// Same as StartDialog but runs on the given pool; a null pool throws here rather than
		/// being logged.
		/// </summary>
		public void StartDialog( SmartThreadPool smartThreadPool )
		{
			smartThreadPool.QueueWorkItem( ShowDialogThread );
		}

#endregion

		#region Private Methods

		private void ShowDialogThread()
		{
			try {
				// A short pause comes before the terminal call; removing it changes the timing of
				// when the dialog begins.
				Thread.Sleep( 100 );
				
				if( TerminalOps != null ) {
					// Carriage returns are removed from the caption and a null caption becomes
					// empty before it is passed to the terminal.
					string sCaption = (Caption??string.Empty).Replace( "\r", string.Empty );
					// The wait screen is paused before the terminal dialog begins; OnDialogClosed
					// restores it, so the two must stay paired.
					WaitScreenEx.Pause();
					AtgResult r = TerminalOps.BeginManagerConfirmationDialogForFunction( sCaption, RequiredAccessLevel, this );
					// A nonzero result code means the dialog never opened; the message is logged
					// and the aborted path below runs.
					if( r.Code != 0 ) {
						LogException( "TryShowDialog", new System.Exception( r.UserMessage ) );
					} else {
						// Result of dialog is reported in the OnDialogClosed callback
						return;
					}
				}
			} catch( Exception e ) {
				LogException( "ShowDialogThread", e );
			}

			// If we made it here then there was a problem
			InvokeCallbacks( null );
		}
		#endregion

		#region Helpers

		/// <summary>
		/// Null args raise DialogAborted, anything else raises DialogClosed; handler exceptions are
		/// logged and never reach the caller.
		/// </summary>
		private void InvokeCallbacks( object eventArgs )
		{
			try {
				if( eventArgs != null ) {
					// If we are passed event args then this is a DialogClosed callback
					if( m_DialogClosed != null ) {
						m_DialogClosed( this, eventArgs as ManagerConfirmationDialogClosedEventArgs );
					}
				} else {
					// If the arguments are null then this is a DialogAborted callback
					if( m_DialogAborted != null ) {
						m_DialogAborted( this );
					}
				}				
			} catch( Exception e ) {
				LogException( "InvokeCallbacks", e );
			}
		}
		#endregion

		#region IManagerConfirmationDialogCallback Members
		/// <summary>
		/// Called back by the terminal when the manager dialog ends. An Abort result leaves args
		/// null, so it is reported through DialogAborted rather than DialogClosed.
		/// </summary>
		public bool OnDialogClosed( DialogResult Result, int ManagerId )
		{
			try {	
				WaitScreenEx.Restore();

				ManagerConfirmationDialogClosedEventArgs args = null;
				if( Result != DialogResult.Abort ) {
					args = new ManagerConfirmationDialogClosedEventArgs( Result, ManagerId );
				}

				InvokeCallbacks( args );
				return true;
			} catch( Exception e ) {
				LogException( "OnDialogClosed", e );
			}

			// Something is wrong so let ATG handle the dialog
			return false;
		}
		#endregion
    }

    [System.Runtime.InteropServices.ComVisible(false)]
	public class ManagerConfirmationDialogClosedEventArgs
	{
		public int ManagerId { get; set; }
		public DialogResult DialogResult { get; set; }

		public ManagerConfirmationDialogClosedEventArgs( DialogResult result, int managerId )
		{
			ManagerId	= managerId;
			DialogResult = result;
		}
	}
}
