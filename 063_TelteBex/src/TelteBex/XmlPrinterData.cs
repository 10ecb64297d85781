using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TelteBex
{
    /// <summary>
    /// A POS print document ("&lt;PRINT&gt;...&lt;/PRINT&gt;", as the POS hands it to print interceptors) read into
    /// objects: the header elements (terminal, check, employee, document type, printer, ...) and the print
    /// commands. Elements that no class here describes are kept as they are.
    /// </summary>
    public class XmlPrinterData
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(PRINT));
        private string lastError;

        public XmlPrinterData()
        {
        }

        /// <summary>Reads a print document; when it does not read, PrintObject stays null and GetLastError says why.</summary>
        public XmlPrinterData(string xml)
        {
            try
            {
                using (StringReader reader = new StringReader(xml))
                {
                    PrintObject = (PRINT)Serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                lastError = (e.InnerException ?? e).Message;
            }
        }

        public PRINT PrintObject { get; set; }

        /// <summary>The COMMANDS element of the document, or null.</summary>
        public COMMANDS PrintCommandsObject
        {
            get { return PrintObject == null ? null : PrintObject.FindElement(typeof(COMMANDS)) as COMMANDS; }
        }

        /// <summary>Why the document did not read; null when it did.</summary>
        public static string GetLastError(XmlPrinterData data)
        {
            return data == null ? "No print data" : data.lastError;
        }

        public string ToXmlString()
        {
            XmlSerializerNamespaces noNamespaces = new XmlSerializerNamespaces();
            noNamespaces.Add(string.Empty, string.Empty);
            using (StringWriter writer = new StringWriter())
            {
                using (XmlWriter xml = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    Serializer.Serialize(xml, PrintObject, noNamespaces);
                }
                return writer.ToString();
            }
        }
    }

    internal static class PrintElements
    {
        /// <summary>The first element of the type, or null.</summary>
        public static object Find(object[] elements, Type type)
        {
            if (elements != null)
            {
                foreach (object element in elements)
                {
                    if (type.IsInstanceOfType(element))
                    {
                        return element;
                    }
                }
            }
            return null;
        }
    }

    [XmlRoot("PRINT")]
    public class PRINT
    {
        [XmlElement("TERMINAL", typeof(TERMINAL))]
        [XmlElement("CHECKID", typeof(CHECKID))]
        [XmlElement("EMPNUMBER", typeof(EMPNUMBER))]
        [XmlElement("DOCTYPE", typeof(DOCTYPE))]
        [XmlElement("PRINTER", typeof(PRINTER))]
        [XmlElement("PARTCOUNT", typeof(PARTCOUNT))]
        [XmlElement("CHITTYPE", typeof(CHITTYPE))]
        [XmlElement("COMMANDS", typeof(COMMANDS))]
        [XmlAnyElement]
        public object[] Elements { get; set; }

        /// <summary>The first element of the type, or null.</summary>
        public object FindElement(Type type)
        {
            return PrintElements.Find(Elements, type);
        }
    }

    /// <summary>The print commands, in the order they print.</summary>
    public class COMMANDS
    {
        [XmlElement("PRINTSTYLE", typeof(PRINTSTYLE))]
        [XmlElement("PRINTCENTERED", typeof(PRINTCENTERED))]
        [XmlElement("PRINTLEFTCENTER", typeof(PRINTLEFTCENTER))]
        [XmlElement("PRINTLEFTRIGHT", typeof(PRINTLEFTRIGHT))]
        [XmlElement("LINEFEED", typeof(LINEFEED))]
        [XmlElement("POSTLINEFEEDS", typeof(POSTLINEFEEDS))]
        [XmlElement("CUT", typeof(CUT))]
        [XmlAnyElement]
        public object[] Elements { get; set; }

        /// <summary>The first element of the type, or null.</summary>
        public object FindElement(Type type)
        {
            return PrintElements.Find(Elements, type);
        }

        /// <summary>The index of the last command whose text holds the given text; -1 when none does.</summary>
        public int FindLastStringElementIndex(string text)
        {
            for (int i = (Elements == null ? 0 : Elements.Length) - 1; i >= 0; i--)
            {
                if (TextOf(Elements[i]).Contains(text))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Puts the commands in before the command at index.</summary>
        public void Insert(object[] commands, int index)
        {
            List<object> all = new List<object>(Elements ?? new object[0]);
            all.InsertRange(index, commands);
            Elements = all.ToArray();
        }

        private static string TextOf(object element)
        {
            XmlElement xml = element as XmlElement;
            if (xml != null) return xml.InnerText;
            PRINTCENTERED centered = element as PRINTCENTERED;
            if (centered != null) return centered.Value ?? string.Empty;
            PRINTLEFTCENTER leftCenter = element as PRINTLEFTCENTER;
            if (leftCenter != null) return leftCenter.LEFT + leftCenter.CENTER;
            PRINTLEFTRIGHT leftRight = element as PRINTLEFTRIGHT;
            if (leftRight != null) return leftRight.LEFT + leftRight.RIGHT;
            return string.Empty;
        }
    }

    public enum EnumChitType { KitchenChit, BarChit, Receipt }
    public enum EnumCPI { CPI_08, CPI_10 }
    public enum EnumCut { FULL, PARTIAL }

    public class TERMINAL { [XmlText] public int Value { get; set; } }
    public class CHECKID { [XmlText] public uint Value { get; set; } }
    public class EMPNUMBER { [XmlText] public uint Value { get; set; } }
    public class DOCTYPE { [XmlText] public int Value { get; set; } }
    public class PRINTER { [XmlText] public int Value { get; set; } }
    public class PARTCOUNT { [XmlText] public int Value { get; set; } }
    public class CHITTYPE { [XmlText] public EnumChitType Value { get; set; } }
    public class LINEFEED { [XmlText] public int Value { get; set; } }
    public class POSTLINEFEEDS { [XmlText] public int Value { get; set; } }
    public class CUT { [XmlText] public EnumCut Value { get; set; } }
    public class PRINTCENTERED { [XmlText] public string Value { get; set; } }
    public class PRINTLEFTCENTER { public string LEFT { get; set; } public string CENTER { get; set; } }
    public class PRINTLEFTRIGHT { public string LEFT { get; set; } public string RIGHT { get; set; } }
    public class PRINTSTYLE { public EnumCPI CPI { get; set; } public int STYLE { get; set; } }
}
