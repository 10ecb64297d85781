using System;
using System.IO;
using AlohaFOHDriver;
using AlohaFOHLib;
using AlviNor;
using TelteBex;
using Xunit;

/// <summary>The loyalty interceptor as the FOH stand-in creates and starts it.</summary>
public class FohInterceptorTests
{
    [Fact]
    public void FohStartsTheInterceptor_KobieLoginStopsAtTheRefusedLicence()
    {
        string pos = Path.Combine(Path.GetTempPath(), "alvinor-pos-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(pos, "DATA"));
        File.WriteAllText(Path.Combine(pos, "DATA", "AlohaTransactionGateway.cfg"),
            "<AtgSettings><AtgSetting key=\"AtgLoyalty\"><AtgSetting key=\"LoyaltyProviders\"><AtgSetting key=\"Kobie\"><AtgSetting key=\"Client\">" +
            "<AtgSetting key=\"LoginEmployee\" value=\"100\"/><AtgSetting key=\"JobCode\" value=\"1\"/>" +
            "</AtgSetting></AtgSetting></AtgSetting></AtgSetting></AtgSettings>");
        foreach (string name in new[] { "IBERDIR", "iberdir", "LOCALDIR", "localdir" })
            Environment.SetEnvironmentVariable(name, pos);
        Environment.SetEnvironmentVariable("TERM", "1");
        AtgSettings.Instance.Reload();
        FohState.EnsureLoaded();
        var fohLog = new StringWriter();
        FohState.Log = fohLog;

        // The FOH starts the interceptor; logging in the Kobie employee needs the licensed POS
        // objects, which the FOH refuses, so nobody is logged in.
        Assert.NotNull(new FohHost(TextWriter.Null).Create(typeof(AlohaActivityHandler)));
        Assert.Contains("CreateInstanceLic(\"FenviviaFuncsClass\", \"refused: no licence\")", fohLog.ToString());
        Assert.Equal(0, FohState.Terminal(1).EmployeeId);
    }
}
