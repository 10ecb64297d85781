/*
 * Declares a container whose services are added and retrieved by generic type.
 */
namespace AtgConnect.Services
{
    public interface IServiceContainer
    {
        void Add<TService>(TService service);

        TService Get<TService>();
    }
}
