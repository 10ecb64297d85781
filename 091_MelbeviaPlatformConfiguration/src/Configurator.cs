/*
 * Configurators take an IConfigurable and apply settings to it. The base Configure rejects null,
 * so subclasses call it first.
 */
namespace Melbevia.Platform.Configuration
{
	//IConfigurator interface
	public interface IConfigurator
	{
		void Configure(IConfigurable configurable);
	}
	
	//base class for configurators
	public abstract class Configurator : IConfigurator
	{
        public virtual void Configure(IConfigurable configurable)
        {
            if (configurable == null) { throw new ConfigurationException("IConfigurable is null."); }
        }
	}
}
