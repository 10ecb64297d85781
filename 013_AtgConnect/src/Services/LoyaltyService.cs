/*
 * Forwards loyalty results to the Aloha messaging layer. Each method that takes a DTO serializes
 * it to bytes and passes four things to ProcessMessage: the message's terminal id as an int, a
 * fixed message code for that method, the buffer length and the buffer. Exceptions from
 * serializing or sending are logged and swallowed, so the caller gets no sign that anything
 * failed. AddMembers and DeleteMembers only write a log line.
 */
using System;
using Aloha.Loyalty;
using AtgConnect.Serialization;
using TelteBex;
using AlohaFOHLib;

namespace AtgConnect.Services
{
    internal class LoyaltyService : Service, ILoyaltyService
    {
        /// <summary>
        /// Shared by all three forwarding methods and set only in the constructor; ServiceContainer
        /// passes in its own messaging wrapper.
        /// </summary>
        private AlohaMessaging m_Messaging;

        public LoyaltyService(ILogWriter logWriter, AlohaMessaging messaging)
            : base(logWriter)
        {
            m_Messaging = messaging;
        }

        public void AddMembers()
        {
            LogWriter.Write("LoyaltyService AddMembers called");
        }

        public void DeleteMembers()
        {
            LogWriter.Write("LoyaltyService DeleteMembers called");
        }

        public void UpdateMembers(LoyaltyUpdateResponseDto message)
        {
            try
            {
                byte[] buffer = LoyaltyUpdateResponseDto.SerializeToBytes(message);
                // The buffer length is passed separately from the buffer. The message code here
                // differs from the ones used by OnCardProcessed and AcceptDiscounts.
                m_Messaging.ProcessMessage((int)message.TerminalId, 53, buffer.Length, buffer);
                return;
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("LoyaltyService::UpdateMembers", ex, "UpdateMembers", 41);
                return;
            }

        }

        public void OnCardProcessed(LoyaltyCardDetectedDto message)
        {
            try
            {
                byte[] buffer = LoyaltyCardDetectedDto.SerializeToBytes(message);
                m_Messaging.ProcessMessage((int)message.TerminalId, 26, buffer.Length, buffer);
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("LoyaltyService::OnCardProcessed", ex, "OnCardProcessed", 54);
            }
        }

        public void AcceptDiscounts(LoyaltyAcceptDiscountsResponseDto message)
        {
            try
            {
                byte[] buffer = LoyaltyAcceptDiscountsResponseDto.SerializeToBytes(message);
                m_Messaging.ProcessMessage((int)message.TerminalId, 55, buffer.Length, buffer);
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("LoyaltyService::AcceptDiscounts", ex, "AcceptDiscounts", 67);
            }
        }
    }
}
