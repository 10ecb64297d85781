/*
 * Contract for an object that encrypts and decrypts itself and tracks that state in IsEncrypted.
 */
namespace Aloha.Automation.Integration.Encryption {
    public interface IEncryptable {
        bool IsEncrypted { get; set; }
        void Encrypt();
        void Decrypt();
    }
}
