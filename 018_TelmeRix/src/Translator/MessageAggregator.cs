using System.Collections.Generic;
using System.Linq;
using TelteBex;
using TelmeRix.Data;

namespace TelmeRix.Translator
{
    /// <summary>
    /// Joins the delete and the add of one entry (same source and id, e.g. an entry that moved under
    /// a promo) into one update in place of the add, so the board changes the row instead of
    /// removing and adding it.
    /// </summary>
    public class MessageAggregator : ITranslatorPostProcess
    {
        private readonly ILogWriter _debout;

        public MessageAggregator(ILogWriter debout)
        {
            _debout = debout;
        }

        public IList<DisplayBoardTranslator.MessageData> Process(IList<DisplayBoardTranslator.MessageData> input)
        {
            var output = input.ToList();
            foreach (var delete in input.Where(x => x.MsgType == DisplayBoardMessages.DeleteItem))
            {
                var deleteDto = (DeleteItemDto)delete.MsgData;
                var add = output.FirstOrDefault(x => x.MsgType == DisplayBoardMessages.AddItem
                                                     && x.MsgData.CheckId == deleteDto.CheckId
                                                     && ((AddItemDto)x.MsgData).Entry.Id.Equals(deleteDto.Entry.Id));
                if (add == null)
                {
                    continue;
                }

                var addDto = (AddItemDto)add.MsgData;
                _debout.Write("Joining delete and add of {0} into an update", addDto.Entry.Id);
                output[output.IndexOf(add)] = new DisplayBoardTranslator.MessageData
                {
                    MsgType = DisplayBoardMessages.UpdateItem,
                    MsgData = new UpdateItemDto
                    {
                        CheckId = addDto.CheckId,
                        TermId = addDto.TermId,
                        OriginalEntry = deleteDto.Entry,
                        ChangedEntry = addDto.Entry,
                        Subtotal = addDto.Subtotal,
                        Tax = addDto.Tax,
                        Total = addDto.Total
                    }
                };
                output.Remove(delete);
            }
            return output;
        }
    }
}
