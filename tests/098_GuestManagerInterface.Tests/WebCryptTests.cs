/*
 * Serialises a WebTextRequest to XML with XmlSerializer and encrypts the bytes with a WebCrypt
 * built from a base key and ASCII encoding, plus an extended key. It then decrypts and
 * deserialises them again to check the fields survive.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using BraneRen;
using GuestManagerInterface.API;
using Xunit;

namespace GuestManagerInterface.Tests
{
	public class WebCryptTests
	{
		// A texting request as the connection sends it: XML, encrypted with the base and extended keys.
		[Fact]
		public void RequestSurvivesEncryptionRoundTrip()
		{
			var request = new WebTextRequest
			{
				RequestType = WebTextRequestType.SendMessage,
				Message = new WebTextMessage { Text = "Your table is ready", DestinationPhoneNumber = "555-010-0142", Status = WebTextingStatusType.UnknownError }
			};
			var ms = new MemoryStream();
			new XmlSerializer(typeof(WebTextRequest)).Serialize(ms, request);
			byte[] plain = ms.ToArray();

			var crypt = new WebCrypt("base", Encoding.ASCII);
			byte[] encrypted = crypt.Encrypt(plain, "extended");
			Assert.NotEqual(plain, encrypted);
			// The extended key changes the output: the same plain bytes under "other" differ from
			// those under "extended".
			Assert.NotEqual(encrypted, crypt.Encrypt(plain, "other"));

			// Decryption uses the same extended key as encryption to get the XML back.
			byte[] decrypted = crypt.Decrypt(encrypted, "extended");
			var back = (WebTextRequest)new XmlSerializer(typeof(WebTextRequest)).Deserialize(new MemoryStream(decrypted));
			Assert.Equal(WebTextRequestType.SendMessage, back.RequestType);
			Assert.Equal("Your table is ready", back.Message.Text);
			Assert.Equal("555-010-0142", back.Message.DestinationPhoneNumber);
		}
	}
}
