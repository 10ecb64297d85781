/*
 * Contract with a single method, ActivateOptions.
 */
namespace log4net.Core {
    public interface IOptionHandler {
        void ActivateOptions();
    }
}
