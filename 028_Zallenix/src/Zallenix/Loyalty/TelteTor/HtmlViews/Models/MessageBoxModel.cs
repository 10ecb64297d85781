/*
 * XML-serializable message box model: a title plus message lines, each wrapped in a Message
 * object.
 */
using System.Collections.Generic;

namespace Zallenix.Loyalty.TelteTor.HtmlViews.Models
{
    public class Message
    {
        public string Text { get; set; }
    }

    public class MessageBoxModel
    {
        /// <summary>
        /// Required by XmlSerializer; leaves Messages null.
        /// </summary>
        public MessageBoxModel() { }

        public MessageBoxModel(string[] messages)
        {
            Messages = new List<Message>();
            // A null array throws NullReferenceException here.
            foreach (var msg in messages)
                Messages.Add(new Message() { Text = msg });
        }

        public string Title { get; set; }

        public List<Message> Messages { get; set; }
    }
}
