/*
 * Nested notifier classes each store one event's arguments and a back-reference to the owning
 * BelriLio, and offer a Raise method that takes a single delegate of that event's type. Raise logs
 * at level 2, calls the delegate with the stored fields in the delegate's parameter order, and
 * catches any exception. On an exception it removes that delegate from the owner's matching event,
 * so later raises skip it, and logs the message. The closing "Finished" log runs on both the
 * success and the failure path, and no exception leaves Raise. Owner must be set before Raise
 * whenever the delegate might throw, because the removal goes through it.
 */
using System;

using SybeDorAlohaActivityReceiver;

namespace BelriLio {
	public partial class BelriLio : MarshalByRefObject, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver,
		SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents, SybeDorCommon.SybeDorServiceBase {
		#region Event Notifiers
		/// <summary>
		/// Carries the four arguments for DeassignCashDrawerEvent; the caller fills every field
		/// before handing a delegate to RaiseDeassignCashDrawer, since unset ints reach the handler
		/// as 0.
		/// </summary>
		private sealed class DeassignCashDrawerNotifier {
			public BelriLio Owner;
			public int termId;
			public int EmployeeId;
			public int DrawerId;
			/// <summary>
			/// An int flag, not a bool, passed to the handler unchanged.
			/// </summary>
			public int IsPublic;

			/// <summary>
			/// A static handler has a null Target, which Convert.ToString turns into an empty
			/// string rather than throwing, so the log line works for any delegate.
			/// </summary>
			public void RaiseDeassignCashDrawer(DeassignCashDrawerDelegate del) {
				// This runs inside the try, so anything thrown here also unsubscribes the delegate.
				try { Debout.Write(2, "Invoking DeassignCashDrawerEvent on {0}", Convert.ToString(del.Target));
					del(termId, EmployeeId, DrawerId, IsPublic);
				} catch (Exception e) {
					// Removal targets the owner's event, not a local copy, so the failing handler
					// is dropped for all later raises of DeassignCashDrawerEvent; if Owner were
					// null this line would throw out of the catch block.
					Owner.DeassignCashDrawerEvent -= del;
					Debout.Write("Exception in DeassignCashDrawerEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				// Reached whether the call succeeded or was caught, so every raise leaves a
				// "Finished" entry; the caller continues normally even after a failing handler.
				Debout.Write(2, "DeassignCashDrawerEvent Finished");
			}
		}

		private sealed class DeleteCompNotifier {
			public BelriLio Owner;
			public int termId;
			public int ManagerId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;
			public int CompTypeId;
			public int CompId;

			/// <summary>
			/// Same pattern as RaiseDeassignCashDrawer. For example, if the handler throws, it is
			/// removed from DeleteCompEvent, two log lines record the failure, "Finished" is
			/// written, and the method returns with no exception.
			/// </summary>
			public void RaiseDeleteComp(DeleteCompDelegate del) {
				try { Debout.Write(2, "Invoking DeleteCompEvent on {0}", Convert.ToString(del.Target));
					// Argument order must match DeleteCompDelegate exactly: terminal, manager,
					// employee, queue, table, check, comp type, comp. Swapping two ints still
					// compiles but sends wrong values.
					del(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
				} catch (Exception e) {
					Owner.DeleteCompEvent -= del;
					Debout.Write("Exception in DeleteCompEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "DeleteCompEvent Finished");
			}
		}

		private sealed class DeleteItemsNotifier {
			public BelriLio Owner;
			public int termId;
			public int ManagerId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;
			public int ReasonId;

			public void RaiseDeleteItems(DeleteItemsDelegate del) {
				try { Debout.Write(2, "Invoking DeleteItemsEvent on {0}", Convert.ToString(del.Target));
					// Seven ints in DeleteItemsDelegate order; ReasonId goes last.
					del(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, ReasonId);
				} catch (Exception e) {
					Owner.DeleteItemsEvent -= del;
					Debout.Write("Exception in DeleteItemsEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "DeleteItemsEvent Finished");
			}
		}

		private sealed class DeleteLoyaltyMemberNotifier {
			public BelriLio Owner;
			public int termId;
			public int CheckId;
			/// <summary>
			/// Passed to the handler as stored; a null value is not checked here and reaches the
			/// handler as null.
			/// </summary>
			public string LoyaltyCardNumber;

			public void RaiseDeleteLoyaltyMember(DeleteLoyaltyMemberDelegate del) {
				try { Debout.Write(2, "Invoking DeleteLoyaltyMemberEvent on {0}", Convert.ToString(del.Target));
					// Only terminal, check and card number are sent; no employee or manager id is
					// part of this event.
					del(termId, CheckId, LoyaltyCardNumber);
				} catch (Exception e) {
					Owner.DeleteLoyaltyMemberEvent -= del;
					Debout.Write("Exception in DeleteLoyaltyMemberEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "DeleteLoyaltyMemberEvent Finished");
			}
		}

		private sealed class DeletePaymentNotifier {
			public BelriLio Owner;
			public int termId;
			public int ManagerId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;
			public int TenderId;
			public int PaymentId;

			public void RaiseDeletePayment(DeletePaymentDelegate del) {
				try { Debout.Write(2, "Invoking DeletePaymentEvent on {0}", Convert.ToString(del.Target));
					// TenderId comes before PaymentId in the call, matching DeletePaymentDelegate;
					// both are plain ints, so the compiler cannot catch a swap.
					del(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
				} catch (Exception e) {
					Owner.DeletePaymentEvent -= del;
					Debout.Write("Exception in DeletePaymentEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "DeletePaymentEvent Finished");
			}
		}

		private sealed class DeletePromoNotifier {
			public BelriLio Owner;
			public int termId;
			public int ManagerId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;
			public int PromotionId;
			public int PromoId;

			public void RaiseDeletePromo(DeletePromoDelegate del) {
				try { Debout.Write(2, "Invoking DeletePromoEvent on {0}", Convert.ToString(del.Target));
					// PromotionId precedes PromoId; the two similar names are separate fields and
					// must stay in this order.
					del(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
				} catch (Exception e) {
					Owner.DeletePromoEvent -= del;
					Debout.Write("Exception in DeletePromoEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "DeletePromoEvent Finished");
			}
		}

		private sealed class EndOfDayNotifier {
			public BelriLio Owner;
			public int termId;
			/// <summary>
			/// The only bool argument among these notifiers; it is passed to EndOfDayDelegate as
			/// stored.
			/// </summary>
			public bool IsMaster;

			public void RaiseEndOfDay(EndOfDayDelegate del) {
				try { Debout.Write(2, "Invoking EndOfDayEvent on {0}", Convert.ToString(del.Target));
					del(termId, IsMaster);
				} catch (Exception e) {
					Owner.EndOfDayEvent -= del;
					Debout.Write("Exception in EndOfDayEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "EndOfDayEvent Finished");
			}
		}

		private sealed class EventNotificationNotifier {
			public BelriLio Owner;
			public int termId;
			public int EmployeeId;
			public int TableId;
			/// <summary>
			/// An enum from SybeDorAlohaActivityReceiver, forwarded without any check that the
			/// value is a defined member.
			/// </summary>
			public ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification;

			public void RaiseEventNotification(EventNotificationDelegate del) {
				try { Debout.Write(2, "Invoking EventNotificationEvent on {0}", Convert.ToString(del.Target));
					del(termId, EmployeeId, TableId, EventNotification);
				} catch (Exception e) {
					Owner.EventNotificationEvent -= del;
					Debout.Write("Exception in EventNotificationEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "EventNotificationEvent Finished");
			}
		}

		private sealed class FileServerNotifier {
			public BelriLio Owner;
			public int termId;
			/// <summary>
			/// Forwarded as is to FileServerDelegate along with the terminal id.
			/// </summary>
			public string serverName;

			public void RaiseFileServer(FileServerDelegate del) {
				try { Debout.Write(2, "Invoking FileServerEvent on {0}", Convert.ToString(del.Target));
					del(termId, serverName);
				} catch (Exception e) {
					Owner.FileServerEvent -= del;
					Debout.Write("Exception in FileServerEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "FileServerEvent Finished");
			}
		}

		private sealed class FileServerDownNotifier {
			public BelriLio Owner;
			public int termId;

			public void RaiseFileServerDown(FileServerDownDelegate del) {
				try { Debout.Write(2, "Invoking FileServerDownEvent on {0}", Convert.ToString(del.Target));
					// The handler receives just the terminal id; no server name accompanies the
					// down notice.
					del(termId);
				} catch (Exception e) {
					Owner.FileServerDownEvent -= del;
					Debout.Write("Exception in FileServerDownEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "FileServerDownEvent Finished");
			}
		}

		private sealed class HoldItemsNotifier {
			public BelriLio Owner;
			public int termId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;

			public void RaiseHoldItems(HoldItemsDelegate del) {
				try { Debout.Write(2, "Invoking HoldItemsEvent on {0}", Convert.ToString(del.Target));
					del(termId, EmployeeId, QueueId, TableId, CheckId);
				} catch (Exception e) {
					Owner.HoldItemsEvent -= del;
					Debout.Write("Exception in HoldItemsEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "HoldItemsEvent Finished");
			}
		}

		private sealed class MasterAnnounceNotifier {
			public BelriLio Owner;
			public int termId;

			/// <summary>
			/// Named for the announce but bound to IAmMasterDelegate and IAmMasterEvent; look for
			/// those names when tracing who subscribes or gets removed.
			/// </summary>
			public void RaiseMasterAnnounce(IAmMasterDelegate del) {
				try { Debout.Write(2, "Invoking IAmMasterEvent on {0}", Convert.ToString(del.Target));
					del(termId);
				} catch (Exception e) {
					Owner.IAmMasterEvent -= del;
					Debout.Write("Exception in IAmMasterEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "IAmMasterEvent Finished");
			}
		}

		private sealed class InitializationCompleteNotifier {
			public BelriLio Owner;
			public int termId;

			public void RaiseInitializationComplete(InitializationCompleteDelegate del) {
				try { Debout.Write(2, "Invoking InitializationCompleteEvent on {0}", Convert.ToString(del.Target));
					// Carries only the terminal id, like the master and file-server-down
					// notifiers.
					del(termId);
				} catch (Exception e) {
					Owner.InitializationCompleteEvent -= del;
					Debout.Write("Exception in InitializationCompleteEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "InitializationCompleteEvent Finished");
			}
		}

		private sealed class LockOrderNotifier {
			public BelriLio Owner;
			public int termId;
			public int TableId;

			public void RaiseLockOrder(LockOrderDelegate del) {
				try { Debout.Write(2, "Invoking LockOrderEvent on {0}", Convert.ToString(del.Target));
					// Only terminal and table ids are sent; no check or employee id is included.
					del(termId, TableId);
				} catch (Exception e) {
					Owner.LockOrderEvent -= del;
					Debout.Write("Exception in LockOrderEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "LockOrderEvent Finished");
			}
		}

		private sealed class LogInNotifier {
			public BelriLio Owner;
			public int termId;
			public int EmployeeId;
			public string Name;

			public void RaiseLogIn(LogInDelegate del) {
				try { Debout.Write(2, "Invoking LogInEvent on {0}", Convert.ToString(del.Target));
					// The closing brace of the try shares this line, which changes nothing: the
					// catch still covers the call.
					del(termId, EmployeeId, Name); } 
				catch (Exception e) {
					Owner.LogInEvent -= del;
					Debout.Write("Exception in LogInEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "LogInEvent Finished");
			}
		}

		private sealed class LogMergedByMasterNotifier {
			public BelriLio Owner;
			public int termId;
			public int MasterTermId;
			public int MergedTermId;
			public string FileServerName;

			public void RaiseLogMergedByMaster(LogMergedByMasterDelegate del) {
				try { Debout.Write(2, "Invoking LogMergedByMasterEvent on {0}", Convert.ToString(del.Target));
					// Three ints and a string in LogMergedByMasterDelegate order; MasterTermId and
					// MergedTermId are separate from termId, the terminal that raised the event.
					del(termId, MasterTermId, MergedTermId, FileServerName);
				} catch (Exception e) {
					Owner.LogMergedByMasterEvent -= del;
					Debout.Write("Exception in LogMergedByMasterEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "LogMergedByMasterEvent Finished");
			}
		}

		private sealed class LogOutNotifier {
			public BelriLio Owner;
			public int termId;
			public int EmployeeId;
			public string Name;

			public void RaiseLogOut(LogOutDelegate del) {
				try { Debout.Write(2, "Invoking LogOutEvent on {0}", Convert.ToString(del.Target));
					// Mirrors RaiseLogIn argument for argument, but a failure here unsubscribes
					// only from LogOutEvent, leaving the same handler's LogInEvent subscription in
					// place.
					del(termId, EmployeeId, Name); } 
				catch (Exception e) {
					Owner.LogOutEvent -= del;
					Debout.Write("Exception in LogOutEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "LogOutEvent Finished");
			}
		}

		private sealed class MasterDownNotifier {
			public BelriLio Owner;
			public int termId;

			public void RaiseMasterDown(MasterDownDelegate del) {
				try { Debout.Write(2, "Invoking MasterDownEvent on {0}", Convert.ToString(del.Target));
					del(termId);
				} catch (Exception e) {
					Owner.MasterDownEvent -= del;
					Debout.Write("Exception in MasterDownEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "MasterDownEvent Finished");
			}
		}

		private sealed class ModifyItemNotifier {
			public BelriLio Owner;
			public int termId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;
			public int EntryId;

			public void RaiseModifyItem(ModifyItemDelegate del) {
				try { Debout.Write(2, "Invoking ModifyItemEvent on {0}", Convert.ToString(del.Target));
					// EntryId identifies the changed entry and is sent last, after the check id.
					del(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
				} catch (Exception e) {
					Owner.ModifyItemEvent -= del;
					Debout.Write("Exception in ModifyItemEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "ModifyItemEvent Finished");
			}
		}

		private sealed class NameOrderNotifier {
			public BelriLio Owner;
			public int termId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public string Name;
			public int CheckId;

			public void RaiseNameOrder(NameOrderDelegate del) {
				try { Debout.Write(2, "Invoking NameOrderEvent on {0}", Convert.ToString(del.Target));
					// Name sits between TableId and CheckId in the call; the delegate's parameter
					// order, not the field order, decides what the handler receives.
					del(termId, EmployeeId, QueueId, TableId, Name, CheckId);
				} catch (Exception e) {
					Owner.NameOrderEvent -= del;
					Debout.Write("Exception in NameOrderEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "NameOrderEvent Finished");
			}
		}

		private sealed class OpenCheckNotifier {
			public BelriLio Owner;
			public int termId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;

			public void RaiseOpenCheck(OpenCheckDelegate del) {
				try { Debout.Write(2, "Invoking OpenCheckEvent on {0}", Convert.ToString(del.Target));
					// Same five ids as HoldItemsNotifier, in the same order, but routed to
					// OpenCheckEvent.
					del(termId, EmployeeId, QueueId, TableId, CheckId);
				} catch (Exception e) {
					Owner.OpenCheckEvent -= del;
					Debout.Write("Exception in OpenCheckEvent call: {0}", e.Message);
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "OpenCheckEvent Finished");
			}
		}

		private sealed partial class AddItemNotifier {
			public BelriLio Owner;
			public int termId;
			public int EmployeeId;
			public int EntryId;
			public int ItemId;
			public string Description;
			/// <summary>
			/// Stored as a double, so the price carries binary floating-point rounding rather than
			/// an exact decimal amount.
			/// </summary>
			public double Price;
		}
		#endregion
	}
}
