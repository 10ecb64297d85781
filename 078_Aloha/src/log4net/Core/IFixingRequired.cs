/*
 * Contract for an object that supplies a fixed object through GetFixedObject.
 */
namespace log4net.Core {
    public interface IFixingRequired {
        object GetFixedObject();
    }
}
