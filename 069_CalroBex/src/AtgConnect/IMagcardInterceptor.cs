// Aloha private
using TelteBex;

namespace AtgConnect
{
    /// <summary>
    /// Hook that sees card swipe data before COM processing.
    /// </summary>
    public interface IMagcardInterceptor
    {
        /// <summary>
        /// When this method returns true COM processing of the magcard data is stopped.
        /// When return false, COM will process the magcard data after the function returns.
        /// 
        /// In the case where the function returns 'true' nothing will happen with the magcard
        /// data, so this is the method of handling it yourself.
        /// </summary>
        bool Intercept(MagcardData magcardData);

     }
}
