/*
 * Defines a single hook for a final initialization step.
 */
namespace Melbevia.Platform.Runtime
{
	public interface IInitializable
	{
		void	FinalInitialization();
	}
}
