// Stand-in for the PayPal store service's program: publishes the store (PayPalTestServer) as
// tcp://127.0.0.1:7799/PayPalDataSimulator.PayPalTestServer.rem, where 033_PridaZo looks for it on SERVER
// with Server=Sim, and reads typed commands: checkin <name>, checkout <name>, state, quit.
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace PayPalDataSimulator
{
    public static class Program
    {
        public const int Port = 7799;
        public const string ObjectUri = "PayPalDataSimulator.PayPalTestServer.rem";

        public static int Main(string[] args)
        {
            PayPalTestServer store = new PayPalTestServer(Console.Out);
            IDictionary properties = new Hashtable();
            properties["name"] = "PayPalStore";
            properties["port"] = Port;
            properties["bindTo"] = "127.0.0.1";
            ChannelServices.RegisterChannel(new TcpChannel(properties, null, null), false);
            RemotingServices.Marshal(store, ObjectUri);
            Console.WriteLine("STORE: PayPal store on tcp://127.0.0.1:{0}/{1}; commands: checkin <name>, checkout <name>, state, quit", Port, ObjectUri);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                    continue;
                switch (w[0].ToLowerInvariant())
                {
                    case "checkin":
                        if (w.Length > 1) store.CheckIn(w[1]);
                        else Console.WriteLine("STORE: checkin <name>");
                        break;
                    case "checkout":
                        if (w.Length < 2 || store.CheckOut(w[1]) == null)
                            Console.WriteLine("STORE: no checked-in customer {0}", w.Length > 1 ? w[1] : "");
                        break;
                    case "state":
                        Console.Write(store.Describe());
                        break;
                    case "quit":
                        return 0;
                    default:
                        Console.WriteLine("STORE: unknown command {0}", w[0]);
                        break;
                }
            }
            return 0;
        }
    }
}
