using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using AlohaFOHLib;
using AtgConnect;
using AtgConnect.Helpers;
using Xunit;

namespace AtgConnect.Tests
{
    /// <summary>
    /// The POS front-of-house stand-in's COM objects created directly: the licensed creation that
    /// AlohaConnectFactory does is refused by the stand-in, so the API runs behind that check.
    /// </summary>
    internal class DirectFohFactory : IAlohaConnectFactory
    {
        public IFenviviaGiftCardActivation GetFenviviaFuncsGC() { return new FenviviaFuncsClass(); }
        public IFenviviaFuncs17 GetFenviviaFuncs() { return new FenviviaFuncsClass(); }
        public IFenviviaFuncs22 GetFenviviaFuncs22() { return new FenviviaFuncsClass(); }
        public IFenviviaFuncs24 GetFenviviaFuncs24() { return new FenviviaFuncsClass(); }
        public IFenviviaDepot GetFenviviaDepot() { return new FenviviaDepotClass(); }
        public IARadApi GetARadApi() { return new CARadApiClass(); }
        public IUpiFohUtil GetUpiFohUtil() { return new CUpiFohUtilClass(); }
        public IFenviviaTransLog2 GetFenviviaTransLog() { return new FenviviaTransLogClass(); }
        public IFenviviaPrinter GetFenviviaPrinter() { return new FenviviaPrinterClass(); }
        public IAlohaData GetAlohaData() { return new AlohaDataFOHClass(); }
        public InterceptAlohaPeripherals GetInterceptPeripherals() { return new InterceptAlohaPeripheralsClass(); }
        public InterceptAlohaDiscounts GetInterceptAlohaDiscounts() { return new InterceptAlohaDiscountsClass(); }
    }

    /// <summary>
    /// Starts AlohaEntities once over the stand-in, on terminal 1 of the stand-in's sample data, with
    /// a scratch POS folder for the debout files; the remoting channel (7788) is closed at the end.
    /// </summary>
    public class PosFixture : IDisposable
    {
        public PosFixture()
        {
            string pos = Path.Combine(Path.GetTempPath(), "atgconnect-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(pos, "TMP"));
            Directory.CreateDirectory(Path.Combine(pos, "DATA"));
            // The terminal's REST server and its discovery announcements stay on 127.0.0.1; the
            // order endpoint orders as employee 950 in job 1, in order mode 1.
            File.WriteAllText(Path.Combine(pos, "DATA", "AlohaTransactionGateway.cfg"),
                "<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
                "<AtgSetting key=\"LocalInstallationOnlyPort\"><AtgSetting key=\"port\" value=\"" + RestPort + "\"/></AtgSetting>" +
                "<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45813\"/><AtgSetting key=\"group\" value=\"239.255.77.13\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
                "</AtgSetting><AtgSetting key=\"AtgConnect\"><AtgSetting key=\"AlohaOrder\">" +
                "<AtgSetting key=\"Employee\" value=\"950\"/><AtgSetting key=\"JobCode\" value=\"1\"/>" +
                "</AtgSetting></AtgSetting></AtgSettings>");
            File.WriteAllText(Path.Combine(pos, "aloha.ini"), "[Aloha]\r\nDEFAULTORDERMODE=1\r\n");
            Environment.SetEnvironmentVariable("SERVER", "127.0.0.1");

            // The stand-in's sample POS data, with an employee who logs in without a password, as
            // the order endpoint does, a clock-in message for employee 100 in job 2, and a submenu 30
            // as the submenu loader reads it, with the fries in its first slot, on a menu 5.
            string data = Path.Combine(pos, "foh-data.txt");
            File.WriteAllLines(data, File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(FohState).Assembly.Location), "foh-data.txt"))
                .Concat(new[] { "500 950 FIRSTNAME=Web LASTNAME=Order NICKNAME=Web JOBCODES=1 ACCESSLEVEL=1",
                    "901 1 LINE1=Welcome EMPLOYEE=100 JOBCODE=2", "28 30 SHORTNAME=Sides ITEM01=1002", "26 5 SHORTNAME=Sides MENU01=30" }));
            FohState.Load(data);
            Environment.SetEnvironmentVariable("localdir", pos);
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            Environment.SetEnvironmentVariable("TERM", "1");

            Entities = AlohaEntitiesFactory.GetAlohaEntities(new DirectFohFactory());
            AlohaEntitiesFactory.InitializeAlohaEntities();
            Terminal = Entities.FindTerminalOps(1);
        }

        public const int RestPort = 18813;

        public IAlohaEntities Entities { get; private set; }

        public ITerminalOps Terminal { get; private set; }

        public void Dispose()
        {
            foreach (IChannel channel in ChannelServices.RegisteredChannels.Where(c => c.ChannelName == "ATG_Terminal").ToList())
            {
                ((IChannelReceiver)channel).StopListening(null);
                ChannelServices.UnregisterChannel(channel);
            }
        }
    }

    [CollectionDefinition("POS")]
    public class PosCollection : ICollectionFixture<PosFixture>
    {
    }
}
