/*
 * Carries one display-board command: item and modifier IDs, display texts for price, tax and
 * total, a quantity and a name. Factory methods build the start, finish and cancel commands, and
 * MireViaFormatter turns an instance into a record.
 */
using TelmeRix.Data;

namespace TelmeRix.Consumers
{
    public class CommandInfo
    {
        public DisplayBoardCommand Command;
        public int Id1;
        public int? Id2;
        public string Name;
        public string Price;
        public string Tax;
        public string Total;
        public int Quantity;

        public override string ToString()
        {
            // Id1 is logged as ParentID and Id2 as ChildID; a null Id2 prints as an empty value
            // between the quotes.
            return string.Format("{0}: ParentID: '{1}', ChildID: '{2}', Price: '{3}', Quantity: '{4}', Tax: '{5}', Total: '{6}', Name: '{7}'",
                Command, Id1, Id2, Price, Quantity, Tax, Total, Name);
        }

        public void Update(DisplayBoardTaxTotalMessageDto dto)
        {
            Tax = dto.Tax;
            Total = dto.Total;
        }

        public static CommandInfo StartCommand()
        {
            return new CommandInfo { Command = DisplayBoardCommand.Start };
        }

        /// <summary>
        /// Finish copies tax and total from the finish message so the end record can show the final
        /// figures.
        /// </summary>
        public static CommandInfo EndCommand(FinishOrderDto dto)
        {
            return new CommandInfo { Command = DisplayBoardCommand.Finish, Tax = dto.Tax, Total = dto.Total };
        }

        public static CommandInfo CancelCommand()
        {
            return new CommandInfo { Command = DisplayBoardCommand.Cancel };
        }
    }
}
