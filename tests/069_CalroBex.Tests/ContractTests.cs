using System;
using System.Collections.Generic;
using AtgConnect;
using AtgConnect.ErrorCodes;
using Newtonsoft.Json.Linq;
using TelteBex;
using Xunit;

namespace CalroBex.Tests
{
	public class ContractTests
	{
		// The result every POS call returns: only code 0 succeeds, and a missing result fails.
		[Fact]
		public void ResultSucceedsOnlyWithSuccessCode()
		{
			var ok = new AtgResult();
			Assert.Equal(ErrorCode.Success, ok.Code);
			Assert.True(AtgResult.Succeeded(ok));

			var failed = new AtgResult(new InvalidOperationException("Timeout"));
			Assert.Equal(-1, failed.Code);
			Assert.Equal("An error has occurred: Timeout", failed.UserMessage);
			Assert.True(AtgResult.Failed(failed));

			var notSet = new AtgResult(1, "Value Not set", "Value Not Set");
			Assert.False(notSet.ComError);
			Assert.True(AtgResult.Failed(notSet));
			Assert.True(AtgResult.Failed(null));
		}

		// A manager function is allowed by its own flag of the access level; the rest are denied.
		[Fact]
		public void AccessLevelAllowsFunctionByItsFlag()
		{
			var level = new AccessLevel { AssignComp = true, ApproveCashDrop = true };
			Assert.True(level.IsFunctionAllowed(ManagerFunctionTypes.AssignComp));
			Assert.False(level.IsFunctionAllowed(ManagerFunctionTypes.AssignPromo));
			Assert.True(level.IsFunctionAllowed(ManagerFunctionTypes.CanApproveCashDrop));
			Assert.True(new AccessLevel().IsFunctionAllowed(ManagerFunctionTypes.IsPmsAvailable));
		}

		// Combo and new-price slots are numbered 1 to 10.
		[Fact]
		public void PromoSlotsOutsideOneToTenAreRejected()
		{
			var promo = new PromoType();
			promo.SetComboData(10, 4, 1, 2);
			Assert.Equal(4, promo.Combocat10);
			Assert.Throws<Exception>(() => promo.SetComboData(0, 4, 1, 2));
			Assert.Throws<Exception>(() => promo.SetNewPriceData(11, 7, 1.5));
		}

		// An entry's total adds the totals of its modifiers, down the modifier tree.
		[Fact]
		public void EntryTotalAddsModifierTree()
		{
			var entry = new Entry { Price = 5.00 };
			var modifier = new Entry { Price = 1.00 };
			modifier.Modifiers.Add(new Entry { Price = 0.50 });
			entry.Modifiers.Add(modifier);
			Assert.Equal(6.50, entry.TotalPrice, 2);
		}

		// A labor category's job codes are its filled job slots.
		[Fact]
		public void LaborCategoryJobIdsSkipEmptySlots()
		{
			var labor = new LaborCategory { Job01 = 3, Job03 = 7, Job99 = 12 };
			Assert.Equal(new[] { 3, 7, 12 }, labor.JobIds);
		}

		// A smart panel picks the item that the chosen select code maps to on the chosen item button.
		[Fact]
		public void SmartPanelPicksItemBySelectCode()
		{
			var burger = new Item { Id = 42 };
			var button = new SmartItem();
			button.Items.Add(2, burger);
			var panel = new SmartPanel();
			Assert.Same(burger, panel.PickItem(new SmartSelect { SelectCode = 2 }, button));
			Assert.Null(panel.PickItem(new SmartSelect { SelectCode = 3 }, button));
			Assert.Null(panel.PickItem(null, button));
		}

		// Saved transaction values come back from the stored string in their own type.
		[Fact]
		public void TransDataItemRestoresStoredStringByType()
		{
			var count = new TransDataItem("count", TransDataItemType.AtgInt, null);
			count.SetData("12");
			Assert.Equal(12, count.Data);
			Assert.Equal("12", count.StringValue());

			var when = new TransDataItem("when", TransDataItemType.DateTime, null);
			when.SetData("");
			Assert.Null(when.DateTimeValue());

			var note = new TransDataItem("note", TransDataItemType.LongString, null);
			note.SetData("");
			Assert.Equal("", note.Data);
		}

		// The REST client sends an item as JSON and reads the result of the call back from JSON.
		[Fact]
		public void ItemAndResultSurviveJsonAsTheRestClientSendsThem()
		{
			var group = new ModifierGroup { Id = 9, ShortName = "Sauces" };
			var item = new Item { Id = 42, ShortName = "Burger", Price = 7.25 };
			item.ItemModifierGroups = new List<ItemModifierGroup> { new ItemModifierGroup(group, 2) };

			var request = new JObject();
			request["item"] = JToken.FromObject(item);
			var sent = JObject.Parse(request.ToString())["item"].ToObject<Item>();
			Assert.Equal(42, sent.Id);
			Assert.Equal("Burger", sent.ShortName);
			Assert.Equal(9, sent.FindItemModifierGroupIndex(2).Id);

			var response = new JObject();
			response["AtgResult"] = JToken.FromObject(new AtgResult(-1, "Item not found in submenu", "Item must be configured in submenu", false));
			var result = JObject.Parse(response.ToString())["AtgResult"].ToObject<AtgResult>();
			Assert.True(AtgResult.Failed(result));
			Assert.Equal("Item must be configured in submenu", result.UserMessage);
		}

		// A remoting client gets the ready state through the wrapper it subscribes.
		[Fact]
		public void ReadyStateWrapperForwardsToItsSubscribers()
		{
			var wrapper = new ReadyStateChangedWrapper();
			wrapper.ReadyStateChangedHander(new ReadyStateChangedArgs(true, "no subscriber"));
			ReadyStateChangedArgs received = null;
			wrapper.ReadyStateChanged += args => received = args;
			wrapper.ReadyStateChangedHander(new ReadyStateChangedArgs(true, "connected"));
			Assert.Equal("connected", received.Line1);
		}
	}
}
