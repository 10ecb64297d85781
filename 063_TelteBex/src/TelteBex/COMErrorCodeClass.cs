using System;
using System.Runtime.InteropServices;
using System.Text;

namespace TelteBex
{
    /// <summary>
    /// Reads the Aloha COM error out of an exception. The POS reports its errors as HRESULTs whose
    /// low word is the COMErrorCode plus 0x100 (0xC004014E is ErrCOM_FOHCOM_CurrentlyBusy, 78).
    /// </summary>
    public static class COMErrorCodeClass
    {
        private const int CodeOffset = 0x100;

        /// <summary>The COMErrorCode that the exception carries; 0 when it is no COM exception.</summary>
        public static int GetHResult(Exception ex) { return System.Runtime.InteropServices.Marshal.GetHRForException(ex); }
        /// <summary>The COMErrorCode of an HRESULT the POS reported.</summary>
        public static COMErrorCode HResultToCOMErrorCode(int hresult)
        {
            return (COMErrorCode)((hresult & 0xFFFF) - CodeOffset);
        }
        public static COMErrorCode ParseHResult(Exception ex)
        {
            COMException comEx = ex as COMException;
            if (comEx == null)
            {
                return (COMErrorCode)0;
            }
            return HResultToCOMErrorCode(comEx.ErrorCode);
        }

        /// <summary>Sets message to the readable text of the error and returns its code.</summary>
        public static COMErrorCode ParseHResult(Exception ex, ref string message)
        {
            string name;
            COMErrorCode code = ParseHResult(ex, out name, out message);
            return code;
        }

        /// <summary>The readable text of the error, as ParseHResult gives it.</summary>
        public static string GetErrorMessageFromException(Exception ex)
        {
            string name, message;
            ParseHResult(ex, out name, out message);
            return message;
        }

        /// <summary>
        /// name is the COMErrorCode name, or the HRESULT in hex when the code is not listed; message
        /// is the readable text, the same hex text for an unlisted code, or the exception's own
        /// message for an exception that is not a COM exception.
        /// </summary>
        public static COMErrorCode ParseHResult(Exception ex, out string name, out string message)
        {
            COMErrorCode code = ParseHResult(ex);
            if (!(ex is COMException))
            {
                name = ex == null ? string.Empty : ex.GetType().Name;
                message = ex == null ? string.Empty : ex.Message;
                return code;
            }
            if (Enum.IsDefined(typeof(COMErrorCode), code))
            {
                name = code.ToString();
                message = ReadableText(name);
            }
            else
            {
                name = string.Format("{0:X}", ((COMException)ex).ErrorCode);
                message = name;
            }
            return code;
        }

        /// <summary>The error as an ERROR element with its number, name and text.</summary>
        public static string GetXMLErrorMessage(COMErrorCode code)
        {
            string name = Enum.IsDefined(typeof(COMErrorCode), code) ? code.ToString() : string.Empty;
            return string.Format("<ERROR><CODE>{0}</CODE><NAME>{1}</NAME><MESSAGE>{2}</MESSAGE></ERROR>",
                (int)code, name, System.Security.SecurityElement.Escape(ReadableText(name)));
        }

        // "ErrCOM_FOHCOM_CurrentlyBusy" reads "FOHCOM Currently Busy".
        private static string ReadableText(string name)
        {
            if (name.StartsWith("ErrCOM_"))
            {
                name = name.Substring(7);
            }
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (c == '_')
                {
                    c = ' ';
                }
                else if (i > 0 && char.IsUpper(c) && char.IsLower(name[i - 1]))
                {
                    text.Append(' ');
                }
                text.Append(c);
            }
            return text.ToString();
        }
    }
}
