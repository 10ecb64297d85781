using System;
using TelteBex;
using AtgConnect;
using System.Windows;
using System.Windows.Forms;
using System.Runtime.InteropServices;

internal class AlohaWindowHelper
{
    /// <summary>
    /// Messages sent with WM_COMMAND carry a command id in wParam; SendDataReady uses this to
    /// notify the host.
    /// </summary>
    private const Int32 WM_COMMAND = 0x0111;

    private static IntPtr m_parentAlohaWindow;

    /// <summary>
    /// Determines the parent window of this process.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
    private static extern IntPtr GetActiveWindow();

    /// <summary>
    /// Sends a system message.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern Int32 SendMessage(IntPtr hWnd, Int32 Msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Sets focus to a window.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetFocus")]
    private static extern IntPtr SetFocus(IntPtr hWnd);

    /// <summary>
    /// Gets the Aloha WindowHandle.
    /// </summary>
    public static IntPtr ParentAlohaWindow { get { return m_parentAlohaWindow; } set { m_parentAlohaWindow = value; } }

    /// <summary>
    /// Initializes the connection to Aloha
    /// </summary>
    public static void InitializeParentWindow(ILogWriter LogWriter)
    {
        try
        {
            // GetActiveWindow returns the active window of the calling thread, so this must run
            // while the host window is active on this thread.
            ParentAlohaWindow = GetActiveWindow(); //Should be enough to call this only once at program start
        }
        catch (Exception ex)
        { 
            LogWriter.WriteException("InitializeCallingAlohaWindow", ex);
            // A zero handle turns every later send, forward and focus call into a no-op.
            ParentAlohaWindow = IntPtr.Zero;
        }
        finally
        {
            // Logs in finally so the resulting handle, including zero after a failure, is always
            // recorded.
            LogWriter.WriteCustom("DebugEnterpriseLoyaltyUI", "Parent Aloha window: 0x{0:X8}", ParentAlohaWindow);
        }
    }

    /// <summary>
    /// Sends reply to Aloha Data Ready Window Message. Must be called after processing is completed.
    /// </summary>
    public static void SendDataReady(ILogWriter LogWriter)
    {
        try
        {
            // With no parent handle nothing is sent, so the host receives no reply.
            if (ParentAlohaWindow != IntPtr.Zero)
            {
                LogWriter.WriteCustom("DebugEnterpriseLoyaltyUI", "Send WM_COMMAND, DataReady_ID to Aloha. Window=0x{0:X8}", (int)ParentAlohaWindow);
                // SendMessage blocks until the host window has processed the command.
                SendMessage(ParentAlohaWindow, WM_COMMAND, new IntPtr(10121), IntPtr.Zero);
            }
        }
        catch (Exception ex)
        { 
            LogWriter.WriteException("SendDataReady", ex);
            // Any failure clears the handle, which disables all later calls to the host until
            // InitializeParentWindow runs again.
            ParentAlohaWindow = IntPtr.Zero;
        }
    }

    /// <summary>
    /// Forwards a window message to the Aloha parent window.
    /// </summary>
    public static bool ForwardMessage(ref Message LoyaltyMessage, ILogWriter LogWriter)
    {
        try
        {
            if (ParentAlohaWindow != IntPtr.Zero)
            {
                // The host's return value becomes the message result, so the caller should treat
                // the message as handled when true is returned.
                int result = SendMessage(ParentAlohaWindow, LoyaltyMessage.Msg, LoyaltyMessage.WParam, LoyaltyMessage.LParam);
                LoyaltyMessage.Result = new System.IntPtr(result);
                return true;
            }
        }
        catch (Exception ex)
        {  
            LogWriter.WriteException("ForwardMessage", ex);
            ParentAlohaWindow = IntPtr.Zero;
        }
        // False means nothing was forwarded, either because there is no handle or because the send
        // failed.
        return false;
    }

    /// <summary>
    /// Sets focus to Aloha Parent Window
    /// </summary>
    public static void SetFocusToParentWindow(ILogWriter LogWriter)
    {
        try
        {
            if (ParentAlohaWindow != IntPtr.Zero)
            {
                LogWriter.WriteCustom("DebugEnterpriseLoyaltyUI", "Set focus to Aloha Parent Window. Window=0x{0:X8}", (int)ParentAlohaWindow);
                SetFocus(ParentAlohaWindow);
            }
        }
        catch (Exception ex)
        {
            LogWriter.WriteException("SetFocusToParentAlohaWindow", ex);
            ParentAlohaWindow = IntPtr.Zero;
        }
    }
}
