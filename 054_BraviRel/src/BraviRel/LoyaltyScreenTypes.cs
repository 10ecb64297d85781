namespace BraviRel
{
    /// <summary>Which value of the member entry screen is being typed: the first, the second, or none left.</summary>
    internal enum currentDialogueBoxState
    {
        None,
        Value1,
        Value2,
        Finished
    }
}

namespace BraviRel
{
    /// <summary>How the loyalty server answered a single-use comp code (see GetCouponResponse).</summary>
    public enum EFreqCouponResponse
    {
        Ok,
        Expired,
        NotYetActive,
        Used,
        Duplicate,
        Invalid,
        Unknown
    }
}

namespace BraviRel
{
    /// <summary>An employee logged in on the terminal (GlobalBarcodeInterceptor.NotifyLogIn).</summary>
    public class LogInEventArgs : System.EventArgs
    {
    }

    /// <summary>The employee logged out of the terminal (GlobalBarcodeInterceptor.NotifyLogOut).</summary>
    public class LogOutEventArgs : System.EventArgs
    {
    }
}
