/*
 * A reference parameter describing an input by its type, minimum and maximum limits and a message;
 * Clone copies all four values into a new instance.
 */
using System;
using System.Xml.Serialization;

namespace AlroLix
{
    [Serializable]
    public class RefInputParameter : RefParameter
    {
        public InputParameterType ParameterType { get; set; }

        public int MinLimit { get; set; }

        public int MaxLimit { get; set; }

        public string Message { get; set; }

        public override object Clone()
        {
            return new RefInputParameter()
            {
                ParameterType = ParameterType,
                MinLimit = MinLimit,
                MaxLimit = MaxLimit,
                Message = Message
            };
        }
    }
}
