/*
 * Code-behind for a WPF control that runs table-service operations against the TableServiceVM held
 * in DataContext. Most handlers cast DataContext, return early when the view model or a required
 * current check, table or ops object is missing, and call one ops method. They pass its result to
 * TestWindowVM.SetAtgResult under a label, then refresh with CurrentCheck.UpdateEntries or
 * ResetTables. Selecting in the table tree sends SetTableCommand and SetCheckCommand through
 * TestWindowVM.ExecuteCommand. Payment handlers attach wrapper objects, kept in fields, to
 * completion events, and the callbacks detach them again on the dispatcher thread.
 */
using AtgConnect;
using TalbeZo.Commands;
using TalbeZo.ViewModels;
using AtgUX;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using FwCommand=TalbeZo.Commands.Command;
using MessageBox=System.Windows.MessageBox;

namespace TalbeZo.UserControls
{
	/// <summary>
	/// Interaction logic for TableService.xaml - Table Services test control
	/// </summary>
	public partial class TableService : UserControl
	{
		#region Fields (3) 

		/// <summary>
		/// Wrapper that links the current check's PaymentComplete event to PaymentComplete below.
		/// The apply, track and adjust handlers set it, and PaymentCompleteHandler detaches and
		/// clears whichever wrapper this field holds when the event arrives.
		/// </summary>
		private PaymentCompleteWrapper _wrapper;
		/// <summary>
		/// Payment carried by the last PaymentComplete event. It is stored before the dispatch so
		/// that PaymentCompleteHandler, running on the UI thread, can read its Id.
		/// </summary>
		private Payment _payment;
		/// <summary>
		/// Delete counterpart of _wrapper. btnDeletePayment_Click sets it, and
		/// PaymentDeleteCompleteHandler detaches and clears it.
		/// </summary>
		private PaymentDeleteCompleteWrapper _deleteWrapper;
		#endregion Fields 

		#region Constructors (1) 

		public TableService()
		{
			InitializeComponent();
		}

		#endregion Constructors 

		#region Methods (56) 

		// Private Methods (56) 

	 private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{	
		}

		/// <summary>
		/// Keeps the command layer and the view model pointed at the node picked in the tree. A
		/// table node sets only the table. A check node sets the check's parent table, then the
		/// check by its position in that table's check list, then records both as current.
		/// </summary>
		private void trvTables_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			// A node that is neither a TableVM nor a CheckVM fails both type tests, so nothing is
			// sent and the current table and check stay as they were.
			if (e.NewValue is TableVM)
			{
				var table = e.NewValue as TableVM;
				var cmd = new SetTableCommand(table.TableOps.TableDef);
				TestWindowVM.ExecuteCommand(cmd);
				tableSvrCntrl.CurrentTable = table;
			}
			if (e.NewValue is CheckVM)
			{
				var check = e.NewValue as CheckVM;
				// Uses the SetTableCommand overload that takes the table definition when one
				// exists, and the overload that takes the parent's Name when it is null.
				if(check.Parent.TableOps.TableDef != null)
				{
					var cmd = new SetTableCommand(check.Parent.TableOps.TableDef);
					TestWindowVM.ExecuteCommand(cmd);
				}
				else
				{
					var cmd = new SetTableCommand(check.Parent.TableOps.Name);
					TestWindowVM.ExecuteCommand(cmd);
				}
				// Read after the SetTableCommand above has gone to ExecuteCommand, so the list
				// comes from CommandAction's current table rather than from the view model.
				var checks = CommandAction.CurrentTable.GetChecks();
                // SetCheckCommand takes a list index, not a check Id. If GetChecks returns checks
                // with Ids 12, 15 and 19 and the selected check has Id 15, the loop sends
                // SetCheckCommand(1). The loop has no break, so every matching position sends a
                // command, and when nothing matches no command is sent.
                for (int i = 0; i < checks.Count; i++)
				{
                    if (checks[i].Id == check.Id)
					{
						var cmd = new SetCheckCommand(i);
						TestWindowVM.ExecuteCommand(cmd);
					}
				}
				tableSvrCntrl.CurrentTable = check.Parent;
				tableSvrCntrl.CurrentCheck = check;
			}
		}

		/// <summary>
		/// Adds one item to the current check. The item is built in the WAddItem dialog, converted
		/// with GetOrderItem, and then passed to CheckOps.AddItem. It returns without opening the
		/// dialog when there is no current check.
		/// </summary>
		private void btnAddItem_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			var wAddItem = new WAddItem();
			var addItemVM = new AddItemVM(tableSvrCntrl.AlohaEntities);
			wAddItem.DataContext = addItemVM;
			// ShowDialog returns a nullable bool, and Value is true only when the dialog accepted.
			// A cancelled dialog adds nothing and skips the refresh.
			if (wAddItem.ShowDialog().Value)
			{
				var item = addItemVM.CurrentItem.GetOrderItem();
				int subtotal;
			    TestWindowVM.SetAtgResult("ICheckOps.AddItem", tableSvrCntrl.CurrentCheck.CheckOps.AddItem(item, out subtotal));
				tableSvrCntrl.CurrentCheck.UpdateEntries();

			}
		}

		/// <summary>
		/// Same flow as btnAddItem_Click, except that it uses the AddItem overload that also takes
		/// tableSvrCntrl.SeatNumber, so the item is added against that seat number.
		/// </summary>
		private void btnAddPivot_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			var wAddItem = new WAddItem();
			var addItemVM = new AddItemVM(tableSvrCntrl.AlohaEntities);
			wAddItem.DataContext = addItemVM;
			if (wAddItem.ShowDialog().Value)
			{
				var item = addItemVM.CurrentItem.GetOrderItem();
				int subtotal;
				TestWindowVM.SetAtgResult("ICheckOps.AddItem", tableSvrCntrl.CurrentCheck.CheckOps.AddItem(item, tableSvrCntrl.SeatNumber, out subtotal));
				tableSvrCntrl.CurrentCheck.UpdateEntries();
			}
		}

		/// <summary>
		/// Builds one item with a fixed set of modifiers and adds it to the current check. The two
		/// half items come from the PIZZAHALF1 and PIZZAHALF2 settings, and the other ids are fixed
		/// in the code. Any failure on the way, such as a missing setting, an item not found or
		/// FindModItem throwing, ends in the catch block with nothing added.
		/// </summary>
		private void btnAddPizza_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var tableSvrCntrl = DataContext as TableServiceVM;
				if (tableSvrCntrl == null) return;
				// Convert.ToInt32 on each setting throws when the value is not numeric. That throw
				// lands in the catch block below.
				var itemId = Convert.ToInt32(tableSvrCntrl.AlohaEntities.AlohaSettings["PIZZACAT"]);
				var halfId1 = Convert.ToInt32(tableSvrCntrl.AlohaEntities.AlohaSettings["PIZZAHALF1"]);
				var halfId2 = Convert.ToInt32(tableSvrCntrl.AlohaEntities.AlohaSettings["PIZZAHALF2"]);
				var half1 = tableSvrCntrl.AlohaEntities.FindItem(halfId1);
				var half2 = tableSvrCntrl.AlohaEntities.FindItem(halfId2);
				// Each half is added as a ModifierItem built here, not as an instance found in the
				// item's modifier groups.
				var half1Mod = new ModifierItem { ItemId = (int)half1.Id, ModCode = 1 };
				var half2Mod = new ModifierItem { ItemId = (int)half2.Id, ModCode = 1 };

				var item = tableSvrCntrl.AlohaEntities.FindItem(4910);

				var modifierItemList = new List<ModifierItem>();

				// The three FindModItem lookups search the item's own modifier groups. Each one
				// throws if the id is absent from every group.
				var modifierItem = FindModItem(item, 4801);
				modifierItem.ModCode = 1;
				modifierItemList.Add(modifierItem);
				modifierItem = FindModItem(item, 4807);
				modifierItem.ModCode = 1;
				modifierItemList.Add(modifierItem);
				modifierItem = FindModItem(item, 4825);
				modifierItem.ModCode = 1;
				modifierItemList.Add(modifierItem);
				modifierItem = new ModifierItem
				{
					ItemId = 4865,
					ModCode = 1,
				};
				// List order is kept as built: first half then the modifier with id 4865, then
				// second half then the modifier with id 4850.
				modifierItemList.Add(half1Mod);
				modifierItemList.Add(modifierItem);

				modifierItem = new ModifierItem
				{
					ItemId = 4850,
					ModCode = 1,
				};
				modifierItemList.Add(half2Mod);
				modifierItemList.Add(modifierItem);
				// Replaces whatever Modifiers list the found item held before with the list built
				// above.
				item.Modifiers = modifierItemList;
				int subtotal;
				TestWindowVM.SetAtgResult("ICheckOps.AddItem", tableSvrCntrl.CurrentCheck.CheckOps.AddItem(item, out subtotal));
				tableSvrCntrl.CurrentCheck.UpdateEntries();
			}
			catch (Exception ex)
			{
				// The exception goes to the debug log under this handler's name before the user
				// sees the generic message.
				TestWindowVM.Debout.WriteException("btnAddPizza_Click", ex, "btnAddPizza_Click");
                MessageBox.Show("Pizza did not function, wrong database?");
			}
		}

		/// <summary>
		/// Linear search through the groups in order, then through each group's items, returning
		/// the first modifier whose ItemId equals modId. When no group holds that id, it throws an
		/// exception that names the id and the item's first long name.
		/// </summary>
		private ModifierItem FindModItem(Item parent, int modId)
		{			
			foreach (ModifierGroup group in parent.ModifierGroups)
			{
				foreach (ModifierItem mod in group.ModifierItems)
				{
					if (mod.ItemId == modId)
					{
						return mod;
					}
				}
			}
			throw new Exception(string.Format("Modfier Id: {0} not found on item {1}", modId, parent.LongNames[0]));
		}

		/// <summary>
		/// Same dialog-then-AddItem flow as btnAddItem_Click, using the smart-item dialog. The
		/// order item comes from AddSmartItemVM.CurrentPanel.GetOrderItem.
		/// </summary>
		private void btnAddSmartItem_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			var wAddSmartItem = new WAddSmartItem();
			var addSmartItemVM = new AddSmartItemVM(tableSvrCntrl.AlohaEntities);
			wAddSmartItem.DataContext = addSmartItemVM;
			if (wAddSmartItem.ShowDialog().Value)
			{
				var panel = addSmartItemVM.CurrentPanel.GetOrderItem();
				int subtotal;
				TestWindowVM.SetAtgResult("ICheckOps.AddItem", tableSvrCntrl.CurrentCheck.CheckOps.AddItem(panel, out subtotal));
				tableSvrCntrl.CurrentCheck.UpdateEntries();
			}
		}

		/// <summary>
		/// Sends the items on the current check using the selected order mode. Unlike most handlers
		/// here, each early return writes a log line, at Error severity for a missing view model
		/// and at Warning for a missing check or order mode.
		/// </summary>
		private void btnOrderItems_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null)
			{
				TestWindowVM.Debout.Write(LogSeverityLevel.Error, "Could not Find View Model");
				return;
			}
			if (tableSvrCntrl.CurrentCheck == null)
			{
				TestWindowVM.Debout.Write(LogSeverityLevel.Warning, "CurrentCheck is null");
				return;
			}
			if (tableSvrCntrl.CurrentOrderMode == null)
			{
				TestWindowVM.Debout.Write(LogSeverityLevel.Warning, "CurrentOrderMode is null");
				return;
			}
			TestWindowVM.SetAtgResult("ICheckOps.OrderItems", tableSvrCntrl.CurrentCheck.CheckOps.OrderItems(tableSvrCntrl.CurrentOrderMode));
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Collects the Entry of each selected row that is an EntryVM, skipping rows of any other
		/// type. It returns before calling OrderSelectedItems when nothing was collected, or when
		/// the check or order mode is missing.
		/// </summary>
		private void btnOrderSelectedItems_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			if (tableSvrCntrl.CurrentOrderMode == null) return;
			var entries = new List<Entry>();
			foreach (var iEntry in tableSvrCntrl.CurrentEntries)
			{
				var entry = iEntry as EntryVM;
				if(entry != null)
					entries.Add(entry.Entry);
			}
			if (entries.Count == 0) return;
			TestWindowVM.SetAtgResult("ICheckOps.OrderSelectedItems", tableSvrCntrl.CurrentCheck.CheckOps.OrderSelectedItems(tableSvrCntrl.CurrentOrderMode, entries));
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Edits one entry. GetEntryToModify supplies the item that seeds the dialog, and on OK
		/// ModifyEntry receives the rebuilt order item. The selection must hold exactly one
		/// EntryVM. The check is refreshed even when the dialog is cancelled.
		/// </summary>
		private void btnModifyItems_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			if (tableSvrCntrl.CurrentEntries.Count != 1) return;
			var entryVM = tableSvrCntrl.CurrentEntries[0] as EntryVM;
			if (entryVM == null) return;
			Item item;
			TestWindowVM.SetAtgResult("ICheckOps.GetEntryToModify", tableSvrCntrl.CurrentCheck.CheckOps.GetEntryToModify(entryVM.Entry, out item));
			var wAddItem = new WAddItem();
			var addItemVM = new AddItemVM(tableSvrCntrl.AlohaEntities, item);
			wAddItem.DataContext = addItemVM;
			if (wAddItem.ShowDialog().Value)
			{
				var newItem = addItemVM.CurrentItem.GetOrderItem();
				var entry = entryVM.Entry;
				// entry is a local copy of the reference, so if ModifyEntry assigns through ref,
				// the local changes and entryVM.Entry does not.
				TestWindowVM.SetAtgResult("ICheckOps.ModifyEntry", tableSvrCntrl.CurrentCheck.CheckOps.ModifyEntry(ref entry, newItem));
			}
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Adds modifiers to one selected entry. The dialog is seeded with the entry's Itemdata. On
		/// OK, AddModifier is called once for each modifier in CurrentItem.Item.Modifiers, and
		/// every result is sent under the same label. The check is refreshed whether or not the
		/// dialog was accepted.
		/// </summary>
		private void btnAddItemModifer_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			if (tableSvrCntrl.CurrentEntries.Count != 1) return;
			var entryVM = tableSvrCntrl.CurrentEntries[0] as EntryVM;
			if (entryVM == null) return;
			var item = entryVM.Entry.Itemdata;
			var wAddItem = new WAddItem();
			var addItemVM = new AddItemVM(tableSvrCntrl.AlohaEntities, item);
			wAddItem.DataContext = addItemVM;
			if (wAddItem.ShowDialog().Value)
			{
				addItemVM.CurrentItem.GetOrderItem();
				var entry = entryVM.Entry;
				foreach (var mod in addItemVM.CurrentItem.Item.Modifiers)
				{
					TestWindowVM.SetAtgResult("ICheckOps.AddModifier", tableSvrCntrl.CurrentCheck.CheckOps.AddModifier(ref entry, mod));
				}
			}
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Deletes each selected EntryVM with its own DeleteEntry call and skips rows of other
		/// types. With an empty selection it makes no call but still refreshes.
		/// </summary>
		private void btnDeleteItems_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			foreach (var iEntry in tableSvrCntrl.CurrentEntries)
			{
				var entry = iEntry as EntryVM;
				if(entry != null)
				{
					TestWindowVM.SetAtgResult("ICheckOps.DeleteEntry", tableSvrCntrl.CurrentCheck.CheckOps.DeleteEntry(entry.Entry));
				}
			}
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}


		/// <summary>
		/// Voids each selected EntryVM separately. Each call passes the view model's ManagerOnDuty
		/// and CurrentReason, and rows of other types are skipped.
		/// </summary>
		private void btnVoidItems_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			foreach (var iEntry in tableSvrCntrl.CurrentEntries)
			{
				var entry = iEntry as EntryVM;
				if(entry != null)
				{
					TestWindowVM.SetAtgResult("ICheckOps.VoidEntryMgr", tableSvrCntrl.CurrentCheck.CheckOps.VoidEntryMgr(entry.Entry, tableSvrCntrl.ManagerOnDuty,tableSvrCntrl.CurrentReason));
				}
			}
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		
		/// <summary>
		/// Applies a keyed payment. The PaymentComplete subscription is made only after the dialog
		/// is confirmed, so a cancelled dialog leaves no subscription in place.
		/// </summary>
		private void btnApplyPayment_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return; 
			if (tableSvrCntrl.CurrentCheck == null) return;
			int catRequired;
			// A positive catRequired only produces a message box. The payment dialog still opens
			// afterwards.
			TestWindowVM.SetAtgResult("ICheckOps.CheckCategoryRequirements", tableSvrCntrl.CurrentCheck.CheckOps.CheckCategoryRequirements(out catRequired));
			if(catRequired > 0)
			{
				MessageBox.Show(string.Format("catRequired: {0}", catRequired));
			}

			// The two flags differ between callers: this keyed path passes true, false, the track
			// path passes true, true, and the adjust path passes false, false.
			var applyPaymentVM = new ApplyPaymentVM(tableSvrCntrl.AlohaEntities, true, false);
			double amountDue;
			// The check balance prefills the dialog amount, so accepting without edits pays the
			// full balance.
			TestWindowVM.SetAtgResult("ICheckOps.GetCheckBalance", tableSvrCntrl.CurrentCheck.CheckOps.GetCheckBalance(out amountDue));
			applyPaymentVM.Amount = amountDue;
			var wApplyPayment = new WApplyPayment {DataContext = applyPaymentVM };
			if (wApplyPayment.ShowDialog().Value)
			{
				// The subscription is attached before ApplyPayment is called, so a completion
				// raised during or after that call reaches PaymentComplete.
				_wrapper = new PaymentCompleteWrapper();
				tableSvrCntrl.CurrentCheck.CheckOps.PaymentComplete += 
					_wrapper.PaymentCompleteHander;
				_wrapper.PaymentComplete += PaymentComplete;

				Payment payment;
				var cardNumner = string.Empty;
				var cardExpDate = string.Empty;
				// The card number is sent for credit-card tenders and for tenders that must
				// identify. The expiry date is sent only for credit-card tenders, and empty
				// strings are sent otherwise.
				if (applyPaymentVM.CurrentTender.CreditCard)
				{
					cardNumner = applyPaymentVM.CardNumber;
					cardExpDate = applyPaymentVM.CardExpireDate;
				}
				if (applyPaymentVM.CurrentTender.MustIdentify)
				{
					cardNumner = applyPaymentVM.CardNumber;
				}
				double surcharge = 0.0;
				// The out value overwrites the 0.0 start value, and this call's result is not sent
				// to SetAtgResult. The amount charged is the dialog amount plus the surcharge, so
				// 20.00 with a 0.50 surcharge sends 20.50, with the tip passed separately.
				tableSvrCntrl.CurrentTerminalOps.GetTenderSurcharge(applyPaymentVM.CurrentTender.Id, applyPaymentVM.Amount, out surcharge);
				var totalPaymentAmount = applyPaymentVM.Amount + surcharge;
				TestWindowVM.SetAtgResult("ICheckOps.Apply",
					tableSvrCntrl.CurrentCheck.CheckOps.ApplyPayment(
                        applyPaymentVM.CurrentTender, totalPaymentAmount, applyPaymentVM.Tip, cardNumner, cardExpDate, string.Empty, string.Empty,
                        out payment));
				tableSvrCntrl.CurrentCheck.UpdateEntries();
			}
		}

		/// <summary>
		/// Pays the check exactly in cash with no dialog. It runs the same category check and
		/// message as the keyed path and attaches no completion subscription.
		/// </summary>
		private void btnApplyExactCashPayment_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			int catRequired;
			TestWindowVM.SetAtgResult("ICheckOps.CheckCategoryRequirements", tableSvrCntrl.CurrentCheck.CheckOps.CheckCategoryRequirements(out catRequired));
			if (catRequired > 0)
			{
				MessageBox.Show(string.Format("catRequired: {0}", catRequired));
			}
			Payment payment;
			TestWindowVM.SetAtgResult("ICheckOps.ApplyExact", tableSvrCntrl.CurrentCheck.CheckOps.ApplyCashPaymentExact(out payment));
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Same as the exact-cash handler, but calls ApplyCashPaymentNext.
		/// </summary>
		private void btnApplyNextCashPayment_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			int catRequired;
			TestWindowVM.SetAtgResult("ICheckOps.CheckCategoryRequirements", tableSvrCntrl.CurrentCheck.CheckOps.CheckCategoryRequirements(out catRequired));
			if (catRequired > 0)
			{
				MessageBox.Show(string.Format("catRequired: {0}", catRequired));
			}

			Payment payment;
			TestWindowVM.SetAtgResult("ICheckOps.ApplyNext", tableSvrCntrl.CurrentCheck.CheckOps.ApplyCashPaymentNext(out payment));
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Completion callback from the wrapper. Dispatcher.Invoke runs PaymentCompleteHandler
		/// synchronously on the control's dispatcher thread, where the message box and DataContext
		/// are used, and blocks the raising thread until the handler returns.
		/// </summary>
		private void PaymentComplete(PaymentCompleteArgs e)
		{
			_payment = e.Payment;
			Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => 
				{ PaymentCompleteHandler(); }));			
		}

		/// <summary>
		/// Shows the completed payment's Id and then detaches both event links. If the view model
		/// or current check is missing when it runs, it returns after the message box, before
		/// detaching, and _wrapper stays set.
		/// </summary>
		private void PaymentCompleteHandler()
		{
			string msg = string.Format("Payment id:{0} Complete", _payment.Id);					
			MessageBox.Show(msg);
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			// Detaches from the CheckOps of the check that is current at this moment, in the
			// reverse order of the subscription.
			tableSvrCntrl.CurrentCheck.CheckOps.PaymentComplete -= _wrapper.PaymentCompleteHander;
			_wrapper.PaymentComplete -= PaymentComplete;
			_wrapper = null;
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Applies a payment from card track data. As in the keyed path, the completion
		/// subscription is made only after the dialog is confirmed.
		/// </summary>
		private void btnApplyPaymentTrack_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			var applyPaymentVM = new ApplyPaymentVM(tableSvrCntrl.AlohaEntities, true, true);
			double amountDue;
			TestWindowVM.SetAtgResult("ICheckOps.GetCheckBalance", tableSvrCntrl.CurrentCheck.CheckOps.GetCheckBalance(out amountDue));
			applyPaymentVM.Amount = amountDue;
			var wApplyPayment = new WApplyPayment { DataContext = applyPaymentVM };
			if (wApplyPayment.ShowDialog().Value)
			{
				_wrapper = new PaymentCompleteWrapper();
				tableSvrCntrl.CurrentCheck.CheckOps.PaymentComplete += 
					_wrapper.PaymentCompleteHander;
				_wrapper.PaymentComplete += PaymentComplete;

				Payment payment;
				var trackData = applyPaymentVM.TrackData;
                TestWindowVM.SetAtgResult("ICheckOps.ApplyPayment", tableSvrCntrl.CurrentCheck.CheckOps.ApplyPayment(applyPaymentVM.Amount, applyPaymentVM.Tip, trackData, out payment));
				tableSvrCntrl.CurrentCheck.UpdateEntries();				
			}
		}

		/// <summary>
		/// Changes the amount and tip of one selected payment. It requires IsPaymentSelected and
		/// exactly one selected row, which is read as a PaymentVM and used to prefill the dialog.
		/// On OK it attaches the PaymentComplete wrapper, calls AdjustPayment and clears the
		/// selection.
		/// </summary>
		private void btnAdustPayment_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (!tableSvrCntrl.IsPaymentSelected) return;
			if (tableSvrCntrl.CurrentEntries.Count != 1) return;
			var entry = tableSvrCntrl.CurrentEntries[0] as PaymentVM;
			var applyPaymentVM = new ApplyPaymentVM(tableSvrCntrl.AlohaEntities, false, false);
			applyPaymentVM.Amount = entry.Payment.Amount;
			applyPaymentVM.Tip = entry.Payment.Tip;
			var wApplyPayment = new WApplyPayment { DataContext = applyPaymentVM };
			if (wApplyPayment.ShowDialog().Value)
			{
                _wrapper = new PaymentCompleteWrapper();
                tableSvrCntrl.CurrentCheck.CheckOps.PaymentComplete += 
					_wrapper.PaymentCompleteHander;
                _wrapper.PaymentComplete += PaymentComplete;

				TestWindowVM.SetAtgResult("ICheckOps.AdjustPayment", tableSvrCntrl.CurrentCheck.CheckOps.AdjustPayment(entry.Payment, applyPaymentVM.Amount, applyPaymentVM.Tip));
				tableSvrCntrl.CurrentCheck.UpdateEntries();
				tableSvrCntrl.CurrentEntries.Clear();
			}

		}

		/// <summary>
		/// Deletes one selected payment after a Yes/No prompt that defaults to No. The
		/// delete-complete wrapper is attached before DeletePayment is called, and the selection is
		/// cleared afterwards.
		/// </summary>
		private void btnDeletePayment_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (!tableSvrCntrl.IsPaymentSelected) return;
			if (tableSvrCntrl.CurrentEntries.Count != 1) return;
			var entry = tableSvrCntrl.CurrentEntries[0] as PaymentVM;
			var deletePayment = MessageBox.Show("Delete selected payment?", "TalbeZo",
			                                    MessageBoxButton.YesNo, MessageBoxImage.Exclamation,
			                                    MessageBoxResult.No);
			if (deletePayment == MessageBoxResult.Yes)
			{
				_deleteWrapper = new PaymentDeleteCompleteWrapper();
		        tableSvrCntrl.CurrentCheck.CheckOps.PaymentDeleteComplete +=
		            _deleteWrapper.PaymentDeleteCompleteHander;
		        _deleteWrapper.PaymentDeleteComplete += PaymentDeleteComplete;
				TestWindowVM.SetAtgResult("ICheckOps.DeletePayment", tableSvrCntrl.CurrentCheck.CheckOps.DeletePayment(entry.Payment));
				tableSvrCntrl.CurrentCheck.UpdateEntries();
				tableSvrCntrl.CurrentEntries.Clear();
			}
		}

	    /// <summary>
	    /// Delete callback. Like PaymentComplete, it runs the handler synchronously on the
	    /// dispatcher thread, and the event arguments are not read.
	    /// </summary>
	    private void PaymentDeleteComplete(PaymentDeleteCompleteArgs args)
	    {
			Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
			{ PaymentDeleteCompleteHandler(); }));		   
	    }

	    /// <summary>
	    /// Shows a confirmation, then detaches _deleteWrapper from the current check's CheckOps and
	    /// from this control. It returns before detaching when there is no view model or current
	    /// check.
	    /// </summary>
	    private void PaymentDeleteCompleteHandler()
		{
			MessageBox.Show("Delete Payment Complete");
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			tableSvrCntrl.CurrentCheck.CheckOps.PaymentDeleteComplete -= _deleteWrapper.PaymentDeleteCompleteHander;
			_deleteWrapper.PaymentDeleteComplete -= PaymentDeleteComplete;
			_deleteWrapper = null;
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Only reloads the current check's entries, with no ops call and no result sent.
		/// </summary>
		private void btnRefreshCheck_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return; 
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Holds the selected EntryVM rows without a time. It returns before calling HoldItems when
		/// no EntryVM is selected.
		/// </summary>
		private void btnHoldSelectedItems_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			var entries = new List<Entry>();
			foreach (var iEntry in tableSvrCntrl.CurrentEntries)
			{
				var entry = iEntry as EntryVM;
				if (entry != null)
					entries.Add(entry.Entry);
			}
			if (entries.Count == 0) return;
			TestWindowVM.SetAtgResult("ICheckOps.HoldItems", tableSvrCntrl.CurrentCheck.CheckOps.HoldItems(entries));
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Timed form of the hold. It passes the view model's HoldTime and CurrentOrderMode along
		/// with the selected entries.
		/// </summary>
		private void btnHoldSelectedItemsTimed_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			var entries = new List<Entry>();
			foreach (var iEntry in tableSvrCntrl.CurrentEntries)
			{
				var entry = iEntry as EntryVM;
				if (entry != null)
					entries.Add(entry.Entry);
			}
			if (entries.Count == 0) return;
			TestWindowVM.SetAtgResult("ICheckOps.HoldItems", tableSvrCntrl.CurrentCheck.CheckOps.HoldItems(entries, tableSvrCntrl.HoldTime, tableSvrCntrl.CurrentOrderMode));
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Holds every item on the current check, with no selection needed.
		/// </summary>
		private void btnHoldAllItems_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			TestWindowVM.SetAtgResult("ICheckOps.HoldAllItems", tableSvrCntrl.CurrentCheck.CheckOps.HoldAllItems());
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Timed form of hold-all, using HoldTime and CurrentOrderMode.
		/// </summary>
		private void btnHoldAllItemsTimed_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			TestWindowVM.SetAtgResult("ICheckOps.HoldAllItems", tableSvrCntrl.CurrentCheck.CheckOps.HoldAllItems(tableSvrCntrl.HoldTime, tableSvrCntrl.CurrentOrderMode));
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Splits the current check into the number of guests entered, which defaults to "2". Text
		/// that Convert.ToInt32 rejects sends the exception under ConvertValue and stops. Otherwise
		/// the number goes to SplitPayment, so "3" sends SplitPayment(3), and zero or negative
		/// values are passed through unchanged.
		/// </summary>
		private void btnSplitEqual_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			var splits = "2";
			var result = Utils.InputBox("Split Check", "Enter number of guests", ref splits);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				var count = 0;
				try
				{
					count = Convert.ToInt32(splits);
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					return;
				}
				TestWindowVM.SetAtgResult("ICheckOps.SplitCheck", tableSvrCntrl.CurrentCheck.CheckOps.SplitPayment(count));
				tableSvrCntrl.CurrentCheck.UpdateEntries();
			}
		}

		/// <summary>
		/// Opens a table by number with the BeginGetTable/EndGetTable pair. EndGetTable is called
		/// only when BeginGetTable produced a table ops object. The tree is reset whenever the
		/// input box was accepted and the number parsed.
		/// </summary>
		private void btnGetTable_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentTerminalOps == null) return;
			var tableNumner = string.Empty;
			var result = Utils.InputBox("Get Table", "Enter Table Number", ref tableNumner);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				var number = 0;
				try
				{
					number = Convert.ToInt32(tableNumner);
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					return;
				}
				ITableOps tableOps;
				TestWindowVM.SetAtgResult("ITerminalOps.BeginGetTable", tableSvrCntrl.CurrentTerminalOps.BeginGetTable(number, string.Empty, out tableOps));
				if (tableOps != null)
				{
					TestWindowVM.SetAtgResult("ITerminalOps.EndGetTable", tableSvrCntrl.CurrentTerminalOps.EndGetTable(tableOps));
				}
				tableSvrCntrl.ResetTables();
			}
		}

		/// <summary>
		/// Same Begin/End pair as btnGetTable_Click, but it passes table number 0 and looks the tab
		/// up by the name entered.
		/// </summary>
		private void btnGetTab_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentTerminalOps == null) return;
			var tabName = string.Empty;
			var result = Utils.InputBox("Get Table", "Enter Tab Name", ref tabName);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				ITableOps tableOps = null;
				TestWindowVM.SetAtgResult("ITerminalOps.BeginGetTable", tableSvrCntrl.CurrentTerminalOps.BeginGetTable(0, tabName, out tableOps));
				if (tableOps != null)
				{
					TestWindowVM.SetAtgResult("ITerminalOps.EndGetTable", tableSvrCntrl.CurrentTerminalOps.EndGetTable(tableOps));
				}
				tableSvrCntrl.ResetTables();
			}
		}

		/// <summary>
		/// Opens a check by its Id. Unlike the table path, EndGetCheck is called with whatever
		/// BeginGetCheck returned, without a null test, and the tree is then reset.
		/// </summary>
		private void btnGetCheck_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentTerminalOps == null) return;
			var checkStr = string.Empty;
			var result = Utils.InputBox("Get Check", "Enter Check ID", ref checkStr);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				var checkNum = 0;
				try
				{
					checkNum = Convert.ToInt32(checkStr);
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					return;
				}
				ICheckOps checkOps;
				TestWindowVM.SetAtgResult("ITerminalOps.BeginGetCheck", tableSvrCntrl.CurrentTerminalOps.BeginGetCheck(checkNum, out checkOps));
				TestWindowVM.SetAtgResult("ITerminalOps.EndGetCheck", tableSvrCntrl.CurrentTerminalOps.EndGetCheck(checkOps));
				tableSvrCntrl.ResetTables();
			}
		}
		/// <summary>
		/// Prints the current check and then reloads its entries.
		/// </summary>
		private void btnPrintCheck_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			TestWindowVM.SetAtgResult("ICheckOps.PrintCheck", tableSvrCntrl.CurrentCheck.CheckOps.PrintCheck());
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		private void btnGetPrintCheck_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			var currentCheck = tableSvrCntrl.CurrentCheck;
		}

        /// <summary>
        /// Applies the tax id and exempt flag from the WTaxExempt dialog to the current check, only
        /// when the dialog is accepted.
        /// </summary>
        private void btnTaxExempt_Click(object sender, RoutedEventArgs e)
        {
            var tableSvrCntrl = DataContext as TableServiceVM;
            if (tableSvrCntrl == null) return;
            if (tableSvrCntrl.CurrentCheck == null) return;
            var taxExempt = new WTaxExempt();
            var taxExemptVM = new TaxExemptVM(tableSvrCntrl.AlohaEntities);
            taxExempt.DataContext = taxExemptVM;
            if (taxExempt.ShowDialog().Value)
            {
                // The result is recorded under the SetTaxExempt label.
                TestWindowVM.SetAtgResult("ICheckOps.SetTaxExempt", tableSvrCntrl.CurrentCheck.CheckOps.SetTaxExempt(taxExemptVM.TaxId, taxExemptVM.IsExempt));
                tableSvrCntrl.CurrentCheck.UpdateEntries();
            }
        }

		/// <summary>
		/// Lists the current employee's team tables, one "Id Name" line each, after a count line.
		/// </summary>
		private void btnShowTeamTables_Click(object sender, RoutedEventArgs e)
        {
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			var teamTables = tableSvrCntrl.CurrentEmployeeOps.TeamTables;
			var tablesTxt = new StringBuilder();
			tablesTxt.AppendLine("Team Tables: " + teamTables.Count);
			foreach (var tbl in teamTables)
			{
				tablesTxt.AppendFormat("{0} {1}", tbl.Id, tbl.Name);
				tablesTxt.AppendLine();
			}
			MessageBox.Show(tablesTxt.ToString());
		}

		/// <summary>
		/// Lists every open table from the terminal, in the same format as the team-table list.
		/// </summary>
		private void btnShowAllOpenTables_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			var teamTables = tableSvrCntrl.CurrentTerminalOps.GetAllOpenTables();
			var tablesTxt = new StringBuilder();
			tablesTxt.AppendLine("Open Tables: " + teamTables.Count);
			foreach (var tbl in teamTables)
			{
				tablesTxt.AppendFormat("{0} {1}", tbl.Id, tbl.Name);
				tablesTxt.AppendLine();
			}
			MessageBox.Show(tablesTxt.ToString());
		}

		/// <summary>
		/// GetOpenTableIds yields ids only, so each line holds a single value under a header that
		/// shows the current employee's Id and the count.
		/// </summary>
		private void btnShowAllEmployeeOpenTables_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			var teamTables = tableSvrCntrl.CurrentEmployeeOps.GetOpenTableIds();
			var tablesTxt = new StringBuilder();
		    tablesTxt.AppendLine("Open Tables for employee: " + tableSvrCntrl.CurrentEmployee.Id + " - " +
		                         teamTables.Count);
			foreach (var tbl in teamTables)
			{
				tablesTxt.AppendFormat("{0}", tbl);
				tablesTxt.AppendLine();
			}
			MessageBox.Show(tablesTxt.ToString());
		}

        /// <summary>
        /// The text captured in the input box is passed as magnetic track data. A null employee
        /// shows "Employee not found"; otherwise the Id and the first and last name are shown.
        /// </summary>
        private void btnFindUserMagswipe_Click(object sender, RoutedEventArgs e)
        {
            var tableSvrCntrl = DataContext as TableServiceVM;
            if (tableSvrCntrl == null) return;
            if (tableSvrCntrl.CurrentTerminalOps == null) return;
            var findUser = String.Empty;
			var result = Utils.InputBox("Swipe Entry", "Swipe card to capture magswipe track", ref findUser);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				Employee employee;
                TestWindowVM.SetAtgResult("ITerminalOps.GetEmployeeMagcard", tableSvrCntrl.CurrentTerminalOps.GetEmployeeMagcard(findUser, out employee));				
				if (employee == null)
				{
					MessageBox.Show("Employee not found");
					return;
				}
				MessageBox.Show(string.Format("{0} {1} {2} found", employee.Id, employee.FirstName, employee.LastName));			
			}
        }

		/// <summary>
		/// Same lookup and display as the magswipe handler, but matches the employee by the
		/// password entered.
		/// </summary>
		private void btnFindUserPassword_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentTerminalOps == null) return;
			var findUser = String.Empty;
			var result = Utils.InputBox("Password Entry", "Enter Password", ref findUser);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				Employee employee;
				TestWindowVM.SetAtgResult("ITerminalOps.GetEmployeePassword", tableSvrCntrl.CurrentTerminalOps.GetEmployeePassword(findUser, out employee));								
				if (employee == null)
				{
					MessageBox.Show("Employee not found");
					return;
				}
				MessageBox.Show(string.Format("{0} {1} {2} found", employee.Id, employee.FirstName, employee.LastName));			
			}
		}

		/// <summary>
		/// Shows a count line and then one "Id FirstName LastName" line per clocked-in employee.
		/// </summary>
		private void btnListClockedInUsers_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
		    var employees = tableSvrCntrl.CurrentTerminalOps.GetClockedInEmployees();
            var employeesTxt = new StringBuilder();
            employeesTxt.AppendLine("Clocked in Employees: " + employees.Count);
		    foreach (var employee in employees)
		    {
                employeesTxt.AppendFormat("{0} {1} {2}", employee.Id,employee.FirstName,employee.LastName);
                employeesTxt.AppendLine();
            }
            MessageBox.Show(employeesTxt.ToString());
		}

		/// <summary>
		/// Moves the current table to the employee Id entered, using
		/// CurrentEmployeeOps.TransferTable. A failed Convert.ToInt32 sends the exception under
		/// ConvertValue and stops before the transfer.
		/// </summary>
		private void btnTransferTable_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentTerminalOps == null) return;
			if (tableSvrCntrl.CurrentTable == null) return;
			var empId = string.Empty;
			var result = Utils.InputBox("Transfer Table", "Enter Transfer To Employee ID", ref empId);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				var number = 0;
				try
				{
					number = Convert.ToInt32(empId);
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					return;
				}
				TestWindowVM.SetAtgResult("IEmployeeOps.TransferTable", tableSvrCntrl.CurrentEmployeeOps.TransferTable(tableSvrCntrl.CurrentTable.Id, number));
				tableSvrCntrl.ResetTables();
			}
		}

	    /// <summary>
	    /// Accepts the first shared table that arrives from another employee. Tables with no
	    /// EmployeeFrom, or with an EmployeeFrom whose Data.Id equals the current employee's Id,
	    /// are skipped. With no shared tables it returns silently, and with no match it shows a
	    /// message.
	    /// </summary>
	    private void btnAcceptTable_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentTerminalOps == null) return;
			if (tableSvrCntrl.CurrentEmployeeOps == null) return;
			var tables = tableSvrCntrl.CurrentEmployeeOps.SharedTables;
			if (tables.Count == 0) return;
			ITableOps tableOps = null;
			foreach (var table in tables)
			{
				var empOps = table.EmployeeFrom;
				if (empOps != null)
				{
					if (empOps.Data.Id != tableSvrCntrl.CurrentEmployee.Id)
					{
						tableOps = table;
						break;
					}
				}
			}
			if(tableOps == null)
			{
				MessageBox.Show("No Incoming Table Found");
				return;
			}
			ITableOps newTableOps = null;
			TestWindowVM.SetAtgResult("IEmployeeOps.AcceptTable", tableSvrCntrl.CurrentEmployeeOps.AcceptTable(tableOps, out newTableOps));
			tableSvrCntrl.ResetTables();
		}

		private void btnAddGratuity_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			var splits = string.Empty;
			var result = Utils.InputBox("Add Gratuity", "Amount", ref splits);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				var amt = 0D;
				try
				{
					amt = Convert.ToDouble(splits);
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue.Double", new AtgResult(ex));
					return;
				}
				TestWindowVM.SetAtgResult("ICheckOps.AddGratuity", tableSvrCntrl.CurrentCheck.CheckOps.AddGratuity(amt));
				tableSvrCntrl.CurrentCheck.UpdateEntries();
			}
		}

		private void btnDeleteGratuity_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			TestWindowVM.SetAtgResult("ICheckOps.DeleteGratuity", tableSvrCntrl.CurrentCheck.CheckOps.DeleteGratuity());
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Assigns the member id entered to the current check. The remaining AssignEFreqMember
		/// arguments are an empty string and three zeros.
		/// </summary>
		private void btnApplyLoyalty_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			var memberId = string.Empty;
			var result = Utils.InputBox("Loyalty", "Member ID", ref memberId);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				TestWindowVM.SetAtgResult("ICheckOps.AssignEFreqMember", tableSvrCntrl.CurrentCheck.CheckOps.AssignEFreqMember(memberId, string.Empty, 0, 0, 0));
				tableSvrCntrl.CurrentCheck.UpdateEntries();
			}
		}

		/// <summary>
		/// Removes the loyalty member from the current check and refreshes it.
		/// </summary>
		private void btnDeleteLoyalty_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			TestWindowVM.SetAtgResult("ICheckOps.DeleteEFreqMember", tableSvrCntrl.CurrentCheck.CheckOps.DeleteEFreqMember());
			tableSvrCntrl.CurrentCheck.UpdateEntries();
		}

		/// <summary>
		/// Lists the Id of every check from GetAllChecks. Each check's ops object is handed back to
		/// CloseCheckOps right after its Id is appended.
		/// </summary>
		private void btnShowAllChecks_Click(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentTerminalOps == null) return;
            var checks = tableSvrCntrl.CurrentTerminalOps.GetAllChecks();
            var checksTxt = new StringBuilder();
            checksTxt.AppendLine("Check Count: " + checks.Count);
            foreach (var chk in checks)
            {
                checksTxt.AppendFormat("{0}", chk.Id);
                checksTxt.AppendLine();
                tableSvrCntrl.CurrentTerminalOps.CloseCheckOps(chk);
            }
            MessageBox.Show(checksTxt.ToString());
		}

		/// <summary>
		/// Asks the check to refresh its display. Unlike the other check handlers, it does not
		/// reload entries afterwards.
		/// </summary>
		private void BtnRefeshCheckDisplay_OnClick(object sender, RoutedEventArgs e)
		{
			var tableSvrCntrl = DataContext as TableServiceVM;
			if (tableSvrCntrl == null) return;
			if (tableSvrCntrl.CurrentCheck == null) return;
			TestWindowVM.SetAtgResult("ICheckOps.RefreshCheckDisplay", tableSvrCntrl.CurrentCheck.CheckOps.RefreshCheckDisplay());
		}

		

		/// <summary>
		/// Looks up a table by number and shows its OwnerId. The catch logs any exception from the
		/// whole block under the ConvertValue label, including exceptions from the lookup, and
		/// shows its message.
		/// </summary>
		private void btnGetOwnerId_Click(object sender, RoutedEventArgs e)
		{
			var tblServices = DataContext as TableServiceVM;
			if (tblServices == null) return;

			string tableId = string.Empty;
			var result = Utils.InputBox("Table Owner Look-up", "Please enter a table Id.", ref tableId);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					int tableNumber = Convert.ToInt32(tableId);
					

					ITableOps tableOps = tblServices.CurrentTerminalOps.FindTable(tableNumber);

					var intOwnerId = tableOps.OwnerId();
					MessageBox.Show("Table owner: " + intOwnerId);
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Reports whether the table entered has held entries. A null FindTable result shows "Table
		/// not found" with the raw input, and exceptions are handled as in btnGetOwnerId_Click.
		/// </summary>
		private void btnHasHeldEntries_Click(object sender, RoutedEventArgs e)
		{
			var tblServices = DataContext as TableServiceVM;
			if (tblServices == null) return;

			string tableId = string.Empty;
			var result = Utils.InputBox("Does the table have Held Entries?", "Enter a table Id.", ref tableId);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					int tableNumber = Convert.ToInt32(tableId);
					ITableOps tableOps = tblServices.CurrentTerminalOps.FindTable(tableNumber);
					if (tableOps == null)
					{
						MessageBox.Show("Table not found: " + tableId);
						return;
					}
					bool bHoldItems = tableOps.HasHeldEntries();
					if (bHoldItems)
					{
						MessageBox.Show("The table HAS at least one held entry");
					}
					else
					{
						MessageBox.Show("The table DOES NOT HAVE any held entry");
					}

				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Checks whether the table number entered is among the current employee's incoming tables,
		/// reporting found or not found from the null test on the result.
		/// </summary>
		private void btnFindIncomingTableById_Click(object sender, RoutedEventArgs e)
		{
			var tblServices = DataContext as TableServiceVM;
			if (tblServices == null) return;

			string tableId = string.Empty;
			var result = Utils.InputBox("Table Owner Look-up", "Please enter a table Id.", ref tableId);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					int tableNumber = Convert.ToInt32(tableId);


					ITableOps tableOps = tblServices.CurrentEmployeeOps.GetIncomingTableById(tableNumber);
					if (tableOps != null)
					{
						MessageBox.Show("Table found in incoming employee tables");
					}
					else
					{
						MessageBox.Show("Table NOT found in incoming employee tables");
					}

				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Searches open tables by text, passing the view model's PartialSearch, IncludeTabs and
		/// IncludeTables flags. It shows the Id of each result on its own line under a header, and
		/// an empty result shows only the header.
		/// </summary>
		private void btnGetOpenTablesBySearchString_Click(object sender, RoutedEventArgs e)
		{
			var tblServices = DataContext as TableServiceVM;
			if (tblServices == null) return;

			string searchStr = string.Empty;
			var result = Utils.InputBox("Look-up table by search string", "Please enter a table search string.", ref searchStr);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					string tables = "Returned table ids:\n";

					var listTableIds = tblServices.CurrentTerminalOps.GetOpenTablesBySearchString(searchStr, tblServices.PartialSearch, tblServices.IncludeTabs, tblServices.IncludeTables);
					foreach (var table in listTableIds)
					{
						tables = tables + table.Id.ToString() + "\n";
					}
					MessageBox.Show(tables);
					
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Reports whether the number entered matches an open table of the current employee or the
		/// team, using GetOpenTeamTableById.
		/// </summary>
		private void btnFindOpenTeamTableById_Click(object sender, RoutedEventArgs e)
		{
			var tblServices = DataContext as TableServiceVM;
			if (tblServices == null) return;

			string tableId = string.Empty;
			var result = Utils.InputBox("Table Look-up", "Please enter a table Id.", ref tableId);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					int tableNumber = Convert.ToInt32(tableId);
					ITableOps tableOps = tblServices.CurrentEmployeeOps.GetOpenTeamTableById(tableNumber);
					if (tableOps != null)
					{
						MessageBox.Show("Table found in open tables of this employee or his team");
					}
					else
					{
						MessageBox.Show("Table NOT found in open tables of this employee or his team");
					}
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Same found or not-found report, but it matches on the table definition id rather than
		/// the table number.
		/// </summary>
		private void btnFindOpenTeamTableByTableDefinitionId_Click(object sender, RoutedEventArgs e)
		{
			var tblServices = DataContext as TableServiceVM;
			if (tblServices == null) return;

			string tableDefId = string.Empty;
			var result = Utils.InputBox("Table Look-up", "Please enter a Table Definition Id.", ref tableDefId);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					int tableDefinitionId = Convert.ToInt32(tableDefId);
					ITableOps tableOps = tblServices.CurrentEmployeeOps.GetOpenTeamTableByTableDefinitionId(tableDefinitionId);
					if (tableOps != null)
					{
						MessageBox.Show("Table with matching Table Definition Id found in open tables of this employee or his team");
					}
					else
					{
						MessageBox.Show("Table with matching Table Definition Id NOT found in open tables of this employee or his team");
					}
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Same report, matching the name entered with no numeric conversion. Any exception is
		/// still logged under the ConvertValue label.
		/// </summary>
		private void btnGetOpenTeamTableByName_Click(object sender, RoutedEventArgs e)
		{
			var tblServices = DataContext as TableServiceVM;
			if (tblServices == null) return;

			string tableName = string.Empty;
			var result = Utils.InputBox("Table Look-up", "Please enter a Table Name.", ref tableName);
			if (result == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					ITableOps tableOps = tblServices.CurrentEmployeeOps.GetOpenTeamTableByName(tableName);
					if (tableOps != null)
					{
						MessageBox.Show("Table with matching Name found in open tables of this employee or his team");
					}
					else
					{
						MessageBox.Show("Table with matching Name NOT found in open tables of this employee or his team");
					}
				}
				catch (Exception ex)
				{
					TestWindowVM.SetAtgResult("ConvertValue", new AtgResult(ex));
					MessageBox.Show(ex.Message);
				}
			}
		}
		#endregion Methods 
	}
}
