/*
 * Builds a Base64 key from the hardware address of the network interface that owns a given IP
 * address. GetConfigKey walks every interface's unicast addresses, and the first one that Equals
 * the argument picks the interface. Its MAC bytes go to GetKey, which appends the UTF-16 bytes of
 * a fixed salt and hashes the result with SHA-1. The first 16 bytes become the key, returned as 24
 * Base64 characters. If no interface holds the address, the result is null. The same MAC always
 * gives the same key.
 */
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System;

namespace GuestManagerCommon
{
    public static class ConfigKey
    {
        private const string Salt = "CONFIG_KEY_SALT_PLACEHOLDER";

        //The ipaddress/bridgeGuid comes from the service provider or client when a channel is created
        public static string GetConfigKey(IPAddress Address)
        {
            NetworkInterface[] theNics = NetworkInterface.GetAllNetworkInterfaces();

			foreach ( var theNic in theNics )
			{
				IPInterfaceProperties props = theNic.GetIPProperties();

				UnicastIPAddressInformationCollection uniAddrInfoCol = props.UnicastAddresses;
				if ( uniAddrInfoCol != null )
				{
					foreach ( UnicastIPAddressInformation iTime in uniAddrInfoCol )
					{
						//Find our ip address
						if ( iTime.Address.Equals( Address ) )
						{
							//This is our NIC
							PhysicalAddress macAddress = theNic.GetPhysicalAddress();
							byte[] MacBytes = macAddress.GetAddressBytes();

							byte[] IV;
							byte[] Key = GetKey( MacBytes, out IV );

							string myKey = Convert.ToBase64String( Key );

							return myKey;
						}

					}
				}
			}
			return null; //no mac address found
        }

        /// <summary>
        /// SHA-1 yields 20 bytes. Key takes bytes 0 to 15 and IV takes bytes 4 to 19, so the two
        /// overlap by 12 bytes.
        /// </summary>
        private static byte[] GetKey(byte[] InputBytes, out byte[] IV)
        {
            SHA1 HashAlgo = SHA1.Create();
            List<byte> bytes = new List<byte>(InputBytes);
            bytes.AddRange(Encoding.Unicode.GetBytes(Salt));
            byte[] Result = HashAlgo.ComputeHash(bytes.ToArray());

            byte[] Key = new byte[16];
            IV = new byte[16];
            Array.Copy(Result, Key, 16);
            Array.Copy(Result, Result.Length - 16, IV, 0, 16);
            return Key;
        }
    }
}
