using Atg;
using RalreTia;
using TelteBex;
using App.Connection;

namespace MagcardInterception
{
    /// <summary>
    /// Forwards card-reader interception requests from the dialogs to the register connection.
    /// Every failure is logged, never thrown, so callers cannot detect it.
    /// </summary>
    internal class MagcardInterceptor : IMagCardInterceptor
    {
        private readonly ILogWriter m_LogWriter;
        private readonly IConnectionHost m_AtgConnect;

        /// <summary>
        /// Instantiates a new object of MagcardInterceptor.
        /// </summary>
        /// <param name="logWriter">An object that implements ILogWriter</param>
        /// <param name="atgConnect">An object that implements IConnectionHost</param>
        public MagcardInterceptor(ILogWriter logWriter, IConnectionHost atgConnect)
        {
            m_LogWriter = logWriter;
            m_AtgConnect = atgConnect;
        }


        /// <summary>
        /// Called when a keyboard registers a mag card.
        /// </summary>
        /// <param name="interceptor">An object that implements IMagCardInterceptor.</param>
        public void RegisterMagcardInterceptor(object interceptor)
        {
            // When the connection is down, registration is skipped and only logged. A pad opened
            // in this state receives no swipes.
            if (!m_AtgConnect.IsConnected())
            {
                m_LogWriter.Write(LogSeverityLevel.Error, "RegisterMagcardInterceptor. AtgConnect is not ready.");
                return;
            }
            // An object that does not implement AtgConnect.IMagcardInterceptor becomes null here
            // and is passed on as is.
            var icept = interceptor as AtgConnect.IMagcardInterceptor;

            var result = m_AtgConnect.GetPeripheralInterceptors().RegisterMagcardInterceptor(icept);

            if (AtgConnect.AtgResult.Failed(result))
            {
                m_LogWriter.Write(LogSeverityLevel.Error,
                    "RegisterMagcardInterceptor. ErrorCode = {0}; Message = {1}",
                    result.Code,
                    result.UserMessage);
            }
        }

        /// <summary>
        /// Called to remove a magcard interceptor from a keyboard.
        /// </summary>
        /// <param name="interceptor">An object that implements IMagCardInterceptor.</param>
        public void ReleaseMagcardInterceptor(object interceptor)
        {
            // Release is skipped when disconnected, so an interceptor registered earlier stays
            // registered with the connection.
            if (!m_AtgConnect.IsConnected())
            {
                m_LogWriter.Write(LogSeverityLevel.Error, "ReleaseMagcardInterceptor. AtgConnect is not ready.");
                return;
            }
            var icept = interceptor as AtgConnect.IMagcardInterceptor;

            var result = m_AtgConnect.GetPeripheralInterceptors().ReleaseMagcardInterceptor(icept);

            if (AtgConnect.AtgResult.Failed(result))
            {
                m_LogWriter.Write(LogSeverityLevel.Error,
                    "ReleaseMagcardInterceptor. ErrorCode = {0}; Message = {1}",
                    result.Code,
                    result.UserMessage);
            }
        }

        /// <summary>
        /// Barcode interception is not used.
        /// </summary>
        /// <param name="interceptor"></param>
        public void RegisterBarCodeInterceptor(object interceptor)
        {
            //Intentionally left blank.
        }

        public void ReleaseBarCodeInterceptor(object interceptor)
        {
            //Intentionally left blank.
        }
    }
}
