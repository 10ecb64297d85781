/*
 * Revalue message with a private batch ID and amount; ToRequestXml always returns an empty string.
 */
using System;

namespace AlviNor.Messages
{
    class RevalueMessage : MiscDetailMessage
    {
        private int BatchID { get; set; }

        private Double Amount { get; set; }

         public RevalueMessage() {}

         public string ToRequestXml() 
         {
             return "";
         }
    }
}
