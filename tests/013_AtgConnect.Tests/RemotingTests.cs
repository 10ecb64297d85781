using System;
using System.Threading;
using AtgConnect;
using Xunit;

namespace AtgConnect.Tests
{
    [Collection("POS")]
    public class RemotingTests
    {
        private readonly PosFixture m_Pos;

        public RemotingTests(PosFixture pos)
        {
            m_Pos = pos;
        }

        /// <summary>
        /// A client process reaches the entity catalogue through the object that AlohaEntities
        /// publishes on the terminal's remoting port once the POS has started.
        /// </summary>
        [Fact]
        public void Entities_AreServedOnPort7788()
        {
            var remote = (IAlohaEntities)Activator.GetObject(typeof(IAlohaEntities), "tcp://127.0.0.1:7788/AtgFOHConnect.rem");
            bool ready = false;
            for (int tries = 0; !ready && tries < 50; tries++)
            {
                try
                {
                    ready = remote.IsReady;
                }
                catch (System.Runtime.Remoting.RemotingException)
                {
                    Thread.Sleep(100);
                }
            }

            Assert.True(ready);
            Assert.Equal("Ann", remote.FindEmployee(100).FirstName);
        }
    }
}
