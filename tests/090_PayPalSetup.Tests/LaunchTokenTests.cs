/*
 * Checks LaunchToken.IsValid: a start argument must be a time, as text, encrypted by
 * AtgPasswordEncryption into Base64, and is accepted only close to the check time.
 */
using System;
using PayPalSetup;
using TelteBex;
using Xunit;

public class LaunchTokenTests
{
    private static string Token(DateTime t)
    {
        using (var pe = new AtgPasswordEncryption())
            return pe.GetEncryptedStringInBase64(t.ToString());
    }

    [Fact]
    public void StartTokenOfThePlugInIsTaken()
    {
        DateTime now = DateTime.Now;
        Assert.True(LaunchToken.IsValid(new[] { Token(now) }, now.AddSeconds(5)));
    }

    [Fact]
    public void OtherStartsAreRefused()
    {
        DateTime now = DateTime.Now;
        Assert.False(LaunchToken.IsValid(new string[0], now));
        Assert.False(LaunchToken.IsValid(new[] { now.ToString() }, now));
        // Ten minutes old or ten minutes ahead both fall outside the window; five seconds old
        // passes.
        Assert.False(LaunchToken.IsValid(new[] { Token(now.AddMinutes(-10)) }, now));
        Assert.False(LaunchToken.IsValid(new[] { Token(now.AddMinutes(10)) }, now));
    }
}
