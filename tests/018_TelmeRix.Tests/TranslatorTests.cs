/*
 * Drives a DisplayBoardTranslator through events of its plug-in host and checks the display-board
 * messages it raises. The constructor wires the translator to POS objects answered by lambdas: the
 * entity lookup yields a terminal with id 1, the terminal yields check ops, and the check ops
 * answer every Query with whatever _check currently returns. Each test sets _check, raises a host
 * event by name, then collects the messages gathered in _messages with Take. Any other terminal
 * call goes to _attributes, which the first test reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aloha;
using AtgConnect;
using SybeDorAlohaActivityReceiver;
using TelmeRix.Data;
using TelmeRix.Translator.Utils;
using TelteBex;
using Xunit;

namespace TelmeRix.Tests
{
    public class TranslatorTests
    {
        private readonly Fake<SybeDorAlohaActivityPluginHost> _host = new Fake<SybeDorAlohaActivityPluginHost>();
        private readonly PosAttributes _attributes = new PosAttributes();
        private readonly List<DisplayBoardMessageEventArgs> _messages = new List<DisplayBoardMessageEventArgs>();
        /// <summary>
        /// Read on every Query, so assigning a new lambda between raised events changes the check
        /// the translator sees next, as the tests do to turn an unsent burger into a sent one.
        /// </summary>
        private Func<CheckDto> _check;

        public TranslatorTests()
        {
            var checkOps = new Fake<ICheckOps>((name, args) => name == "Query" ? _check() : null);
            var termOps = new Fake<ITerminalOps>((name, args) =>
            {
                switch (name)
                {
                    case "get_Id": return 1;
                    // Hands the check ops back through the second argument slot and returns null,
                    // the way an out parameter is answered.
                    case "GetCheckOps": args[1] = checkOps.Object; return null;
                    default: return _attributes.Handle(name, args);
                }
            });
            var entities = new Fake<IAlohaEntities>((name, args) => name == "FindTerminalOps" ? termOps.Object : null);
            // The tests read the messages right after each raised event with a zero debounce
            // interval, so they count on the messages being added before the raise returns.
            var translator = new DisplayBoardTranslator(_host.Object, new NullLogWriter(), entities.Object, 1,
                new Debouncer(TimeSpan.Zero, new NullLogWriter()));
            translator.DisplayBoardMessage += (sender, args) => _messages.Add(args);
        }

        private static CheckDto Check(params EntryDto[] entries)
        {
            // Subtotal plus tax, 1.99 + 0.1, gives the 2.09 total the first test expects as an F2
            // string.
            return new CheckDto { Id = 10, Entries = entries.ToList(), Subtotal = 1.99, Tax = 0.1, Total = 2.09 };
        }

        private static EntryDto Burger(bool sent)
        {
            return new EntryDto { Id = 1, DisplayName = "Burger", Price = 1.99, IsSentToKitchen = sent };
        }

        /// <summary>
        /// Copies and then empties the list, so each assertion sees only what the events since the
        /// last Take produced.
        /// </summary>
        private List<DisplayBoardMessageEventArgs> Take()
        {
            var taken = _messages.ToList();
            _messages.Clear();
            return taken;
        }

        [Fact]
        public void CheckEventsBecomeStartAddAndFinishMessages()
        {
            // An unsent burger on a check the board has not seen gives a StartOrder followed by
            // one AddItem.
            _check = () => Check(Burger(false));
            _host.Raise("AddItemEvent", 1, 100, 0, 5, 10, 1);
            var started = Take();
            Assert.Equal(new[] { DisplayBoardMessages.StartOrder, DisplayBoardMessages.AddItem }, started.Select(x => x.MessageType).ToArray());
            var add = (AddItemDto)started[1].MessageDto;
            Assert.Equal("Burger", add.Entry.Name);
            Assert.Equal(1.99.ToString("F2"), add.Entry.Price);
            Assert.Equal(2.09.ToString("F2"), add.Total);

            _check = () => Check(Burger(true));
            // With its only entry now sent to the kitchen, the same check yields just FinishOrder.
            _host.Raise("OrderItemsEvent", 1, 100, 0, 5, 10, 1);
            Assert.Equal(new[] { DisplayBoardMessages.FinishOrder }, Take().Select(x => x.MessageType).ToArray());
            // A finished check is marked on the check, and its later events give no messages.
            Assert.Equal("True", _attributes.Values["540/10/NEWOCD"]);
            _host.Raise("ModifyItemEvent", 1, 100, 0, 5, 10, 1);
            Assert.Empty(Take());

            // Events of another terminal are not this translator's.
            _host.Raise("AddItemEvent", 2, 100, 0, 5, 11, 1);
            Assert.Empty(Take());
        }

        [Fact]
        public void PromoAndCompRowsComeBeforeTheEntriesTheyCover()
        {
            var burger = Burger(false);
            burger.Children = new List<EntryDto> { new EntryDto { Id = 2, DisplayName = "No onion", Price = 0 } };
            _check = () =>
            {
                var check = Check(burger, new EntryDto { Id = 3, DisplayName = "Fries", Price = 1 });
                check.Promos = new List<PromoDto> { new PromoDto { Id = 7, Identifier = "Combo", Amount = 1, EntryIds = new List<uint> { 1 } } };
                check.Comps = new List<CompDto> { new CompDto { Id = 8, Name = "Staff", Amount = 0.5 } };
                return check;
            };
            _host.Raise("AddItemEvent", 1, 100, 0, 5, 10, 1);

            // Skip(1) drops the StartOrder, leaving the AddItem rows in the order the board
            // receives them.
            var rows = Take().Skip(1).Select(x => ((AddItemDto)x.MessageDto).Entry).ToList();
            // Combo covers entry 1, so it comes just before Burger and becomes its parent; No
            // onion stays under Burger, Fries has no parent, and the comp comes last.
            Assert.Equal(new[] { "Combo", "Burger", "No onion", "Fries", "Staff" }, rows.Select(x => x.Name));
            Assert.Equal(EntrySource.Promo, rows[0].Id.Source);
            // The promo amount of 1 is shown as a reduction, -1.00.
            Assert.Equal((-1.0).ToString("F2"), rows[0].Price);
            Assert.Same(rows[0], rows[1].Parent);
            Assert.Same(rows[1], rows[2].Parent);
            Assert.Null(rows[3].Parent);
            Assert.Equal(EntrySource.Comp, rows[4].Id.Source);
        }

        [Fact]
        public void AnEntryMovedUnderAPromoIsUpdatedNotDeletedAndAdded()
        {
            _check = () => Check(Burger(false));
            _host.Raise("AddItemEvent", 1, 100, 0, 5, 10, 1);
            Take();

            _check = () =>
            {
                var check = Check(Burger(false));
                check.Promos = new List<PromoDto> { new PromoDto { Id = 7, Identifier = "Combo", Amount = 1, EntryIds = new List<uint> { 1 } } };
                return check;
            };
            // Burger is already on the board from the first event, so applying the promo adds only
            // Combo and reports Burger's move under it as one update.
            _host.Raise("ApplyPromoEvent", 1, 0, 100, 0, 5, 10, 3, 7);

            var messages = Take();
            Assert.Equal(new[] { DisplayBoardMessages.AddItem, DisplayBoardMessages.UpdateItem }, messages.Select(x => x.MessageType).ToArray());
            var update = (UpdateItemDto)messages[1].MessageDto;
            Assert.Null(update.OriginalEntry.Parent);
            Assert.Equal("Combo", update.ChangedEntry.Parent.Name);
        }
    }
}
