using System.Text;
using TelteBex;
using TelmeRix.Data;

namespace TelmeRix.Consumers.Utils
{
    /// <summary>
    /// Delphi boards take the same records as MireVia boards, each framed as a command (STX record
    /// ETX) instead of MireVia's record marks, and an order tax and total record after the items.
    /// </summary>
    public class DelphiFormatter : IDisplayBoardCommandFormatter
    {
        private readonly MireViaFormatter _records;

        public DelphiFormatter(ILogWriter debout)
        {
            _records = new MireViaFormatter(debout);
        }

        public byte[] Translate(CommandInfo cmd)
        {
            return Encode(TranslateCommand(cmd));
        }

        public string TranslateCommand(CommandInfo cmd)
        {
            return _records.TranslateCommand(cmd);
        }

        public static byte[] GetOrderTotalPacket(DisplayBoardTaxTotalMessageDto dto)
        {
            return Encode(MireViaFormatter.GetUpdateOrderTaxTotalRecord(dto.Tax, dto.Total));
        }

        private static byte[] Encode(string record)
        {
            return Encoding.GetEncoding(1252).GetBytes(MireViaFormatter.ATCommand(record));
        }
    }
}
