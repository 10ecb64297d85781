/*
 * Factory that creates an IPlugin.
 */
namespace log4net.Plugin {
    public interface IPluginFactory {
        IPlugin CreatePlugin();
    }
}
