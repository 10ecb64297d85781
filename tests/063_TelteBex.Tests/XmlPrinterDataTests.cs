/*
 * Checks that a guest check in the printer XML format is parsed into typed header elements, edited
 * in its command list and written back out. The first test reads the check id and chit type,
 * inserts a left-right line before the "Thank you" line, then reparses the serialized text to
 * confirm the new order. The second test shows that a value of the wrong type leaves PrintObject
 * null and the error retrievable.
 */
using TelteBex;
using Xunit;

namespace TelteBex.Tests
{
    public class XmlPrinterDataTests
    {
        // A guest check as the POS hands it to a print interceptor, with a command no class describes.
        private const string Check =
            "<PRINT><TERMINAL>2</TERMINAL><CHECKID>20001</CHECKID><DOCTYPE>1</DOCTYPE><CHITTYPE>BarChit</CHITTYPE>" +
            "<COMMANDS><PRINTCENTERED>Thank you</PRINTCENTERED><BITMAP>logo.bmp</BITMAP><CUT>PARTIAL</CUT></COMMANDS></PRINT>";

        [Fact]
        public void PrintDocumentReadsChangesAndWritesBack()
        {
            var data = new XmlPrinterData(Check);
            Assert.Null(XmlPrinterData.GetLastError(data));
            Assert.Equal(20001u, ((CHECKID)data.PrintObject.FindElement(typeof(CHECKID))).Value);
            Assert.Equal(EnumChitType.BarChit, ((CHITTYPE)data.PrintObject.FindElement(typeof(CHITTYPE))).Value);

            // "Thank" finds the "Thank you" line, which is the first of the three commands, so the
            // index is 0.
            int index = data.PrintCommandsObject.FindLastStringElementIndex("Thank");
            Assert.Equal(0, index);
            // Inserting at index 0 puts the new line ahead of every existing command. The order
            // becomes PRINTLEFTRIGHT, PRINTCENTERED, BITMAP, CUT.
            data.PrintCommandsObject.Insert(new object[] { new PRINTLEFTRIGHT { LEFT = "Points", RIGHT = "12" } }, index);

            var again = new XmlPrinterData(data.ToXmlString());
            // The bitmap was at index 1 before the insert and moves to 2 after it. This proves the
            // insert survived ToXmlString and the reparse.
            Assert.Equal(2, again.PrintCommandsObject.FindLastStringElementIndex("logo.bmp"));
            Assert.Equal("12", ((PRINTLEFTRIGHT)again.PrintCommandsObject.Elements[0]).RIGHT);
            Assert.Equal(-1, again.PrintCommandsObject.FindLastStringElementIndex("missing"));
        }

        [Fact]
        public void UnreadableDocumentGivesItsError()
        {
            // CHECKID holds an unsigned number (20001u above), so "x" cannot be read.
            var data = new XmlPrinterData("<PRINT><CHECKID>x</CHECKID></PRINT>");
            Assert.Null(data.PrintObject);
            Assert.NotNull(XmlPrinterData.GetLastError(data));
        }
    }
}
