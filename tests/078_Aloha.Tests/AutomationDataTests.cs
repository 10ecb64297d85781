/*
 * Checks value behaviour of the automation recording types. A recorded COM parameter keeps its
 * trailing space, and two partial swipes compare equal inside a hash set. Log entries with equal
 * values are equal, and a clone of an encrypted activity still decrypts. A store recorder whose
 * port answers in another protocol ends up not recording.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Aloha.Automation.Integration;
using Aloha.Automation.Integration.Com;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Serialization.TypeSpecific;
using Aloha.Automation.Integration.StoreRecording;
using Xunit;

namespace Aloha.Tests
{
    public class AutomationDataTests
    {
        [Fact]
        public void RecordsAPaymentWhoseCardValueEndsWithASpace()
        {
            // The trailing space in the card value must come back unchanged rather than trimmed.
            var activity = ComActivityDto.CreateFromRecording("IFenviviaFuncs", "ApplyPayment", new NameValuePair("CardId", "411111111111111 "));
            Assert.Equal("411111111111111 ", activity.ParameterNamed("CardId"));
        }

        [Fact]
        public void APartialSwipeGoesIntoAHashSet()
        {
            // The swipe looked up is a separate instance. HashSet.Contains finds it only if equal
            // swipes give equal hash codes and Equals returns true.
            var swipes = new HashSet<MagcardData> { MagcardData.CreatePartialSwipeMagcardData() };
            Assert.Contains(MagcardData.CreatePartialSwipeMagcardData(), swipes);
        }

        [Fact]
        public void LogEntriesOfEqualValuesAreEqual()
        {
            Assert.Equal(new LogEntry(5), new LogEntry(5));
        }

        [Fact]
        public void AClonedEncryptedActivityDecrypts()
        {
            // The parameter is stored as the integer 1001 and read back below as the string
            // "1001".
            var activity = new ComActivityDto("IIberFuncs", "AddItem", new Dictionary<string, object> { { "ItemId", 1001 } }) { OriginatingProduct = Module.ATG };
            activity.Encrypt();
            // The clone is taken after Encrypt. Decrypting it shows that the encrypted parameters
            // and the product were copied into it.
            var clone = (ComActivityDto)activity.Clone();
            clone.Decrypt();
            Assert.Equal("1001", clone.ParameterNamed("ItemId"));
            Assert.Equal(Module.ATG, clone.Product);
        }

        [Fact]
        public void AStoreRecorderPortAnsweringSomethingElseLeavesTheRecorderNotRecording()
        {
            // Another program holds the store recorder's port and answers in its own protocol.
            var other = new TcpListener(IPAddress.Loopback, StoreRecorderAccess.StoreRecorderChannel.Port);
            // The listener takes the recorder channel's fixed port on loopback, so Start throws if
            // anything else already holds that port.
            other.Start();
            // A background thread reads one request and answers with an HTTP 400. The recorder
            // gets a reply, but not one in its own protocol.
            new Thread(() =>
            {
                using (Socket peer = other.AcceptSocket())
                {
                    peer.Receive(new byte[4096]);
                    peer.Send(Encoding.ASCII.GetBytes("HTTP/1.0 400 Bad Request\r\nContent-Length: 0\r\n\r\n"));
                }
            }) { IsBackground = true }.Start();
            System.Environment.SetEnvironmentVariable("SERVER", "127.0.0.1");
            try
            {
                Assert.False(StoreRecorderAdapter.CreateRecorderAdapter().IsRecording);
            }
            finally
            {
                // Clearing SERVER and stopping the listener in finally keeps them from leaking
                // into later tests, even when the assertion fails.
                System.Environment.SetEnvironmentVariable("SERVER", null);
                other.Stop();
            }
        }
    }
}
