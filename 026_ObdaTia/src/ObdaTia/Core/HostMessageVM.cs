/*
 * Holds one message exchanged with the host, ready for display: its kind (request, response or
 * error), a list of metadata strings and a details text. The details text can be set directly or
 * filled by one of three formatters: re-indented XML, indented JSON of an object, or the text of
 * an exception chain. The kind and the details raise change notifications only when the new value
 * differs from the stored one.
 */
using System;
using System.Linq.Expressions;
using System.Text;
using System.Xml.Linq;
using AtgUX;

using Newtonsoft.Json;

namespace ObdaTia.Core
{
    public class HostMessageVM : BindableObject
    {
        public enum HostMessageType
        {
            Request,
            Response,
            Error
        }

        private static readonly HostMessageDetail _msgDetail = new HostMessageDetail();

        private HostMessageType _messageType;
        private readonly ObservableCollectionEx<string> _messageMetaData = new ObservableCollectionEx<string>();
        private string _messageDetails;

        public HostMessageVM(HostMessageType messageType)
        {
            MessageType = messageType;
        }

        public HostMessageType MessageType
        {
            get { return _messageType; }
            set
            {
                if (_messageType != value)
                {
                    _messageType = value;
                    RaisePropertyChanged<HostMessageType>(() => MessageType);
                }
            }
        }


        public ObservableCollectionEx<string> MessageMetaData
        {
            get { return _messageMetaData; }
        }

        /// <summary>
        /// Each argument is stored as its ToString text in call order, so every item must be
        /// non-null; a call with no arguments adds nothing.
        /// </summary>
        public void AddMetaData(params object[] data)
        {
            foreach (var item in data)
            {
                MessageMetaData.Add(item.ToString());
            }
        }

        public string MessageDetails
        {
            get { return _messageDetails; }
            set
            {
                if (_messageDetails != value)
                {
                    _messageDetails = value;
                    RaisePropertyChanged<string>(() => MessageDetails);
                }
            }
        }

        /// <summary>
        /// Parsing and then re-serialising pretty-prints the XML; malformed input makes
        /// XDocument.Parse throw and leaves MessageDetails unchanged.
        /// </summary>
        public void SetXMLDetails(string xmlDetails)
        {
            var xml = XDocument.Parse(xmlDetails);
            MessageDetails = xml.ToString();
        }

        public void SetObjectDetails(object details)
        {
            MessageDetails = JsonConvert.SerializeObject(details, Formatting.Indented);
        }

        /// <summary>
        /// Walks the InnerException chain from the outermost exception inward, so an exception
        /// wrapping one inner exception yields four lines: outer message, outer trace, inner
        /// message, inner trace.
        /// </summary>
        public void SetExceptionDetails(Exception ex)
        {
            var sbDetails = new StringBuilder();
            for (var currEx = ex; currEx != null; currEx = currEx.InnerException)
            {
                sbDetails.AppendLine(currEx.Message);
                sbDetails.AppendLine(currEx.StackTrace);
            }
            MessageDetails = sbDetails.ToString();
        }
    }
}
