/*
 * Answers one length-prefixed request per call on a network stream. It reads a 4-byte big-endian
 * length, then that many bytes of UTF-8 text, and splits off the first 8 characters as a prefix.
 * The rest goes to the view model's message handler. The reply is sent back with the same prefix
 * in front, framed the same way. The server keeps no state of its own; the view model goes to the
 * base class and is read back through the inherited _vm field when a request arrives.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using TelteBex;
using System.Windows.Threading;
using ObdaTia.Core;

namespace ObdaTia.LoyaltyProviders.Generic
{
    class GenericLoyaltyServer : LoyaltyServerBase
    {
         

        /// <summary>
        /// Apart from passing the view model to the base class, the constructor only writes a
        /// banner to the debug log.
        /// </summary>
        public GenericLoyaltyServer(ViewModel.GenericLoyaltyVM vm)
            : base(vm)
        {
            LogHandler.Debout.Write(".................................................................");
            LogHandler.Debout.Write(".................Test Loyalty Server Initialize..................");
            LogHandler.Debout.Write(".................................................................");
        }

        protected override string ServerName
        {
            get { return "GenericLoyaltyServer"; }
        }

        protected override void HandleStream(NetworkStream networkStream)
        {
            LogHandler.Debout.WriteFunctionStart("HandleStream", networkStream);
            try
            {
                //Message format
                //telling the size of the message is first, telling how long the message 
                //is is 4 bytes
                //so we need to read the first 4 bytes of the message
                //after reading the size for the message length we read the message using 
                //the length we read
                byte[] messageSize = new byte[4];
                // A single Read may return fewer than 4 bytes; that case is rejected below, after
                // the conversion.
                int bytesRead = networkStream.Read(messageSize, 0, 4);
                LogHandler.Debout.Write(LogSeverityLevel.Information, "AcceptCallback, Read ->{0} bytes", bytesRead);
                //translate from big-endianto little-endian depending where we are
                if (BitConverter.IsLittleEndian)
                    Array.Reverse(messageSize);
                int byteRequestLength = BitConverter.ToInt32(messageSize, 0);
                LogHandler.Debout.Write(LogSeverityLevel.Information, " AcceptCallback, msgLength {0}", byteRequestLength);
                // A short header read, or a negative length (top bit set), ends the call without
                // any reply.
                if (bytesRead != 4 || byteRequestLength < 0)
                {
                    LogHandler.Debout.Write("Invalid message length {0}", byteRequestLength);
                    return;
                }
                using (var messageBuffer = new MemoryStream())
                {
                    byte[] chunk = new byte[4096];
                    int remaining = byteRequestLength;
                    bytesRead = 0;
                    // Reads in chunks of at most 4096 bytes until the declared length is reached;
                    // for 10000 bytes with full reads that is 4096, 4096, then 1808. A read of 0
                    // means the peer closed the stream, so the loop stops and whatever arrived is
                    // processed.
                    while (remaining > 0)
                    {
                        int read = networkStream.Read(chunk, 0, Math.Min(chunk.Length, remaining));
                        if (read <= 0)
                            break;
                        messageBuffer.Write(chunk, 0, read);
                        remaining -= read;
                        bytesRead += read;
                    }
                    // From here on, messageSize holds the body bytes rather than the header.
                    messageSize = messageBuffer.ToArray();
                }
                LogHandler.Debout.Write(LogSeverityLevel.Information, "AcceptCallback, Read ->{0} bytes", bytesRead);
                //Read the message
                var messageStr = Encoding.Unicode.GetString(Encoding.Convert(Encoding.UTF8, Encoding.Unicode, messageSize));
                LogHandler.Debout.Write(LogSeverityLevel.Information, "AcceptCallback, Received {0}", messageStr);

                //Get the prefix.  Length is 8 because the prefix must be 8char
                var prefix = messageStr.Substring(0, 8);
                LogHandler.Debout.Write("prefix == {0}", prefix);
                var xmlRequest = messageStr.Substring(8);
                LogHandler.Debout.Write("xmlRequest == {0}", xmlRequest);
                
                //Callback the host
                var responseString = ((ViewModel.GenericLoyaltyVM)_vm).MessageHandler.ProcessMesssage(xmlRequest);
                responseString = prefix + responseString;
                LogHandler.Debout.Write("responseString == {0}", responseString);

                byte[] outBuf = Encoding.UTF8.GetBytes(responseString);
                byteRequestLength = outBuf.Length;
                // The reply length is the UTF-8 byte count, not the character count, put into
                // network order: a 100-byte reply starts with 00 00 00 64 on the wire.
                byteRequestLength = System.Net.IPAddress.HostToNetworkOrder(byteRequestLength);
                byte[] bufLength = BitConverter.GetBytes(byteRequestLength);

                // Header and body are copied into one buffer so they go out in a single Write.
                byte[] msgString = new byte[bufLength.Length + outBuf.Length];
                Array.Copy(bufLength, 0, msgString, 0, bufLength.Length);
                Array.Copy(outBuf, 0, msgString, bufLength.Length, outBuf.Length);
                networkStream.Write(msgString, 0, msgString.Length);
                networkStream.Flush();

                LogHandler.Debout.Write(LogSeverityLevel.Information, "AcceptCallback, Sent {0}", responseString);
            }
            catch (Exception ex)
            {
                // Any failure, including a stream closed during the write, is logged here and does
                // not reach the caller.
                LogHandler.Debout.WriteException("HandleStream", ex);
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("HandleStream");
            }
        }

        
    }
}
