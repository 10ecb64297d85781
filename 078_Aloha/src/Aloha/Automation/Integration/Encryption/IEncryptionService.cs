/*
 * Contract for turning a string into encrypted text and back again.
 */
namespace Aloha.Automation.Integration.Encryption {
    public interface IEncryptionService {
        string EncryptString(string text);
        string DecryptString(string encryptedText);
    }
}
