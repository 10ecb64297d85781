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
            Environment.SetEnvironmentVariable("localdir", pos);
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            Environment.SetEnvironmentVariable("TERM", "1");

            Entities = AlohaEntitiesFactory.GetAlohaEntities(new DirectFohFactory());
            AlohaEntitiesFactory.InitializeAlohaEntities();
            Terminal = Entities.FindTerminalOps(1);
        }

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
