/*
 * Converts objects to byte arrays and byte arrays back to typed values.
 */
namespace Aloha.Automation.Integration.Remoting {
	public interface IMemorySerializer {
		byte[] Serialize(object element);
		T Deserialize<T>(byte[] receiveMessage);
	}
}
