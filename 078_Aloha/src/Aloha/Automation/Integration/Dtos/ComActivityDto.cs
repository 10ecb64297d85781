/*
 * Records one COM call as an interface name, a method name and string name/value parameters, with
 * any card data kept apart in a MagcardDataDto. CreateFromRecording turns raw pairs into parameter
 * DTOs, moves card values into MagcardData, and drops "$" token parameters before building the
 * DTO. Each numbered SerializedWithKey attribute ties a property to its serialization key. Clone
 * makes a deep copy, while Encrypt and Decrypt change parameter values in place, with IsEncrypted
 * recording the current state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aloha.Automation.Integration.Com;
using Aloha.Automation.Integration.Encryption;
using Aloha.Automation.Integration.Reflection;
using Aloha.Automation.Integration.Serialization;
using Aloha.Automation.Integration.WinForms;

namespace Aloha.Automation.Integration.Dtos
{
    [Serializable, SerializedWithKey(TypeCodes.ComActivity)]
    public class ComActivityDto : ActivityDto, IProductSpecificActivity, IEncryptable
    {
        [SerializedWithKey(1)] public string InterfaceName { get; set; }

        [SerializedWithKey(2)] public string MethodName { get; set; }

        [SerializedWithKey(3)] public ComActivityParameterDto[] Parameters { get; set; }

        [SerializedWithKey(4)] public MagcardDataDto MagcardData { get; set; }

        /// <summary>
        /// Backing field for OriginatingProduct, which Product also returns.
        /// </summary>
        private Module m_Product;

        /// <summary>
        /// Starting with an empty array keeps Parameters non-null, so ParameterNamed,
        /// CloneParameters and the encryption loops work before any parameters are set.
        /// </summary>
        [DeserializationConstructor] public ComActivityDto() { Parameters = new ComActivityParameterDto[0]; }
        public ComActivityDto(string interfaceName, string methodName, Dictionary<string, object> parameters) : this(interfaceName, methodName, parameters, null) { }
        public ComActivityDto(string interfaceName, string methodName, Dictionary<string, object> parameters, MagcardDataDto magcardData)
        {
            InterfaceName = interfaceName;
            MethodName = methodName;
            MagcardData = magcardData;
            Parameters = ConvertDictionaryParametersToComParameters(parameters);
        }

        /// <summary>
        /// Each value becomes its ToString text, and a null value throws NullReferenceException.
        /// The order follows the dictionary's enumeration.
        /// </summary>
        private ComActivityParameterDto[] ConvertDictionaryParametersToComParameters(Dictionary<string, object> parameters)
        {
            List<ComActivityParameterDto> result = new List<ComActivityParameterDto>();
            foreach (KeyValuePair<string, object> param in parameters)
            {
                result.Add(
                    new ComActivityParameterDto()
                    {
                        Name = param.Key,
                        Value = param.Value.ToString()
                    }
                );
            }
            return result.ToArray();
        }

        [SerializedWithKey(5)]
        public Module OriginatingProduct
        {
            get { return m_Product; }
            set { m_Product = value; }
        }

        public override Module Product
        {
            get { return OriginatingProduct; }
        }

        public static ComActivityDto CreateFromRecording(string interfaceName, string methodName,
                                                         params NameValuePair[] parameters)
        {
            ComActivityParameterDto[] dtos =
                ComActivityParameterConverter.ConvertToActivityParameters<ComActivityParameterDto>(methodName, parameters,
                                                                                                   (name, value) =>
                                                                                                   new ComActivityParameterDto
                                                                                                       {
                                                                                                           Name = name,
                                                                                                           Value = value
                                                                                                       });
            // Scrub rewrites card values inside these same DTOs to placeholder tokens before the
            // "$"-named parameters are filtered out. The stored parameters therefore hold tokens,
            // not card numbers or track data.
            var scrubData = ApplyPaymentParameterScrubber.Scrub(dtos);
            var scrubbedParams = ApplyPaymentParameterScrubber.RemoveTokenParameters(dtos);
            return new ComActivityDto() { InterfaceName = interfaceName, MethodName = methodName, Parameters = scrubbedParams.ToArray(), MagcardData = scrubData };
        }

        /// <summary>
        /// The first parameter with an exactly matching name wins; null if there is none.
        /// </summary>
        public string ParameterNamed(string parameterName)
        {
            foreach (ComActivityParameterDto parameter in Parameters)
            {
                if (parameter.Name == parameterName)
                {
                    return parameter.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Example: a=1 and b=2 give "a=1, b=2". The trailing ", " is cut off, and no parameters
        /// give an empty string.
        /// </summary>
        public static string FormattedParameterArray(IEnumerable<ComActivityParameterDto> parameters)
        {
            var sb = new StringBuilder();

            foreach (ComActivityParameterDto parameter in parameters)
            {
                sb.AppendFormat("{0}={1}, ", parameter.Name, parameter.Value);
            }
            var result = sb.ToString();
            return (result.Length >= 2) ? result.Substring(0, result.Length - 2) : string.Empty;
        }

        /// <summary>
        /// Builds new parameter objects, so editing a clone's values leaves this instance
        /// untouched.
        /// </summary>
        public ComActivityParameterDto[] CloneParameters()
        {
            ComActivityParameterDto[] dtos  = new ComActivityParameterDto[Parameters.Length];
			for (var i = 0; i < dtos.Length; i++)
			{
                ComActivityParameterDto parameter = Parameters[i];
                dtos[i] = new ComActivityParameterDto { Name = parameter.Name, Value = parameter.Value };
			}
            return dtos;
        }

        public override string EntityDescription
        {
            get { return string.Format("Execute COM {0}.{1} ({2})", InterfaceName, MethodName, FormattedParameterArray(Parameters)); }
        }

        /// <summary>
        /// OriginatingProduct and IsEncrypted are copied into the clone.
        /// </summary>
        public override DataTransferObject Clone()
        {
            // MagcardData is cloned as well, and a null MagcardData stays null.
            return new ComActivityDto 
            { 
                InterfaceName = InterfaceName, 
                MethodName = MethodName, 
                MagcardData = MagcardData != null ? MagcardData.Clone() as MagcardDataDto : null, 
                Parameters = CloneParameters(),
                OriginatingProduct = OriginatingProduct,
                IsEncrypted = IsEncrypted
            };
        }

        [SerializedWithKey(7)]
        public bool IsEncrypted { get; set; }

        /// <summary>
        /// Replaces every parameter value with the result of EncryptionService.EncryptSensitiveData
        /// and sets the flag. MagcardData is left unchanged.
        /// </summary>
        public void Encrypt()
        {
            IsEncrypted = true;
            foreach (var parameter in Parameters)
            {
                parameter.Value = EncryptionService.EncryptSensitiveData(parameter.Value);    
            }

        }

        /// <summary>
        /// Acts only when the flag is set, so a second call does nothing. Each value goes through
        /// DecryptString, and the flag is cleared after all of them are done.
        /// </summary>
        public void Decrypt()
        {
            if (IsEncrypted)
            {
                foreach (var parameter in Parameters)
                {
                    var encryptionService = new EncryptionService();
                    parameter.Value = encryptionService.DecryptString(parameter.Value);
                }
                IsEncrypted = false;
            }
            
        }
    }
}
