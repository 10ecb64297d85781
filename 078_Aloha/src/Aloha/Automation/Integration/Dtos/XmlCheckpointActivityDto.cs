/*
 * Stores checkpoint XML that can be encrypted in place. Encrypt masks card numbers and track data,
 * then encrypts the result and sets IsEncrypted. Decrypt reverses only the encryption when the
 * flag is set, so masked values stay masked.
 */
using System;
using Aloha.Automation.Integration.Encryption;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Dtos
{
	[Serializable]
	public abstract class XmlCheckpointActivityDto : NonPlayingNonVerifyingActivityDto, IEncryptable
	{
		[SerializedWithKey(1)]
		public string Xml { get; set; }

        [SerializedWithKey(2)]
        public bool IsEncrypted { get; set; }

        public void Encrypt()
        {
            IsEncrypted = true;
            Xml = EncryptionService.EncryptSensitiveData(Xml);
        }

        public void Decrypt()
        {
            if (IsEncrypted)
            {
                EncryptionService encService = new EncryptionService();
                Xml = encService.DecryptString(Xml);
                IsEncrypted = false;
            }
        }
	}
}
