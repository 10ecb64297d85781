namespace Fenvivia.Ixtafen.Loyalty.Server.encryption
{
    /// <summary>
    /// An interface defining the basic encryption algorithm operations.
    /// </summary>
    internal interface EncryptionStrategy
    {
        /// <summary>
        /// Gets the size of the data block used for encryption or decryption.
        /// </summary>
        /// <returns>Returns the size of the data block.</returns>
        int getBlockSize();

        /// <summary>
        /// Encrypts the specified data.
        /// </summary>
        /// <param name="requestSize">Length of the data block.</param>
        /// <param name="requestData">The data block to encrypt.</param>
        void encryptData(int requestSize, byte[] requestData);

        /// <summary>
        /// Decrypts the specified data.
        /// </summary>
        /// <param name="requestSize">Length of the data block.</param>
        /// <param name="requestData">The data block to decrypt.</param>
        void decryptData(int requestSize, byte[] requestData);
    }
}
