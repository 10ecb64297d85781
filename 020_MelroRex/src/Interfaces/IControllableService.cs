using System;
using System.Net;

namespace MelroRex.Interfaces
{
    /// <summary>
    /// A simulated device the tool switches on and off: IsEnabled starts or stops it, IsWorking
    /// chooses between good and failing answers, ResponseTime delays each answer in seconds.
    /// </summary>
    public interface IControllableService : IDisposable
    {
        bool IsEnabled { get; set; }
        bool IsWorking { get; set; }
        int ResponseTime { get; set; }
        void Start();
        void Stop();
    }

    /// <summary>
    /// A simulated display board, which reports every record it answers.
    /// </summary>
    public interface IDisplayBoardService : IControllableService
    {
        event ServiceEventDelegate MessageAdded;
    }

    public delegate void ServiceEventDelegate(object sender, MessageAddedArgs args);

    /// <summary>
    /// One record a board received, who sent it and the bytes it answered with.
    /// </summary>
    public class MessageAddedArgs : EventArgs
    {
        public MessageAddedArgs(IPEndPoint client, byte[] record, byte[] response)
        {
            Client = client;
            Record = record;
            Response = response;
        }

        public IPEndPoint Client { get; private set; }
        public byte[] Record { get; private set; }
        public byte[] Response { get; private set; }
    }
}
