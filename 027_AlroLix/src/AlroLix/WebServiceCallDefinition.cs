/*
 * Holds the settings for one web service call, together with the response codes that count as
 * success or failure, and can copy itself for separate editing.
 */
namespace AlroLix
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class WebServiceCallDefinition : ICloneable
    {
        public bool IsEnabled { get; set; }

        public String Url { get; set; }

        public Int32 Timeout { get; set; }

        public String MethodName { get; set; }

        public String ActionCode { get; set; }

        public Boolean Offline { get; set; }

        public Boolean RemoveItemNotification { get; set; }

        public Boolean CloseCheckNotification { get; set; }

        public WebServiceMessageType MessageType { get; set; }

        public RefParameter[] RefParameters { get; set; }

        public List<String> SuccessCodes { get; set; }

        public List<String> FailureCodes { get; set; }

        /// <summary>
        /// The lookup is an exact, case-sensitive match, so a code in neither list gives Fail here
        /// and false from IsFailureCode.
        /// </summary>
        public ServiceCallResult IsSuccessCode(String value)
        {
            return SuccessCodes.Contains(value) ? ServiceCallResult.Success : ServiceCallResult.Fail;
        }

        public Boolean IsFailureCode(String value)
        {
            return FailureCodes.Contains(value);
        }

        public WebServiceCallDefinition()
        {
            // Starts with ten slots, each holding RefParameter's default value until set.
            RefParameters = new RefParameter[10];
            SuccessCodes = new List<String>();
            FailureCodes = new List<String>();
        }

        #region ICloneable Members

        public object Clone()
        {
            WebServiceCallDefinition clone = new WebServiceCallDefinition();

            clone.IsEnabled = IsEnabled;
            clone.Url = Url;
            clone.Timeout = Timeout;
            clone.MethodName = MethodName;
            clone.ActionCode = ActionCode;
            clone.Offline = Offline;
            clone.RemoveItemNotification = RemoveItemNotification;
            clone.CloseCheckNotification = CloseCheckNotification;
            clone.MessageType = MessageType;
            // Array.Clone is shallow: the array is new, but if RefParameter is a class, its
            // elements are shared with the original. The code lists are copied into new lists, so
            // adding or removing codes on the clone leaves this instance unchanged.
            clone.RefParameters = (RefParameter[])RefParameters.Clone();
            clone.SuccessCodes = new List<String>(SuccessCodes);
            clone.FailureCodes = new List<String>(FailureCodes);

            return clone;
        }

        #endregion

    }
}
