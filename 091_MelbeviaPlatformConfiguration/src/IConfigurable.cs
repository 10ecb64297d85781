namespace Melbevia.Platform.Configuration
{
	// An object that configurators set up; the configurators cast it to the type they expect.
	public interface IConfigurable
	{
	}
}
