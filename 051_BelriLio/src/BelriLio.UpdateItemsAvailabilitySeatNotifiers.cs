#region PRAGMAS
#pragma warning disable 1591
#endregion // PRAGMAS

namespace BelriLio {
	public partial class BelriLio : System.MarshalByRefObject, SybeDorCommon.SybeDorServiceBase, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents {
#if LEFT_OUT_REPEAT // left out: repeats the FenviviaAliveStatus delegate of BelriLio.cs, the copy that is built
		public delegate void FenviviaAliveStatus(bool status, int processIdFrom);
#endif
		private sealed partial class CheckContext {
			public BelriLio Receiver;
			public int termId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public CheckContext() { }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void NotifyUpdateItems(SybeDorAlohaActivityReceiver.UpdateItemsDelegate del) {
				try {
					Debout.Write(2, "Invoking UpdateItemsEvent on {0}", new object[]{System.Convert.ToString(del.Target)});
					del(termId, EmployeeId, QueueId, TableId, CheckId);
				} catch (System.Exception ex) {
					// Any exception type is treated as a lost client. Removing del means later
					// raises of UpdateItemsEvent no longer call this subscriber.
					Receiver.UpdateItemsEvent -= del;
					Debout.Write("Exception in UpdateItemsEvent call: {0}",new object[]{ex.Message});
					Debout.Write("Likely client disconnected from server");
				}
				// This is logged whether the callback succeeded or failed.
				Debout.Write(2, "UpdateItemsEvent Finished");
			}
		}
		/// <summary>
		/// Holds one availability change so NotifyItemAvailability can pass the same values to each
		/// delegate it is given.
		/// </summary>
		private sealed class ItemAvailabilityNotifier {
			public BelriLio Receiver;
			public int termId;
			public int itemId;
			public int itemCount;
			public bool isAvailable;
			public System.DateTime timeStamp;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public ItemAvailabilityNotifier() { }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void NotifyItemAvailability(SybeDorAlohaActivityReceiver.ItemAvailabilityDelegate del) {
				try {
					// Because this log call is inside the try, a failure while logging also
					// unsubscribes del.
					Debout.Write("Invoking ItemAvailabilityEvent on: {0}", new object[]{System.Convert.ToString(del.Target)});
					del(termId, itemId, itemCount, isAvailable, timeStamp);
				} catch (System.Exception ex) {
					// Removing del means later raises of ItemAvailabilityEvent skip this
					// subscriber.
					Receiver.ItemAvailabilityEvent -= del;
					Debout.Write("Exception in event call ItemAvailabilityEvent: {0}", new object[]{ex.Message});
					Debout.Write("Likely client disconnected from server");
				}
			}
		}
		/// <summary>
		/// Holds one seat change so every delegate passed in gets the same values.
		/// </summary>
		private sealed class OrderScreenSeatChangeNotifier {
			public BelriLio Receiver;
			public int SourceTermId;
			public int ManagerId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;
			public int SeatNum;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public OrderScreenSeatChangeNotifier() { }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			public void NotifyOrderScreenTableCheckSeatChanged(SybeDorAlohaActivityReceiver.OrderScreen_TableCheckSeatChangedDelegate del) {
				try {
					Debout.Write(2, "Invoking OrderScreen_TableCheckSeatChanged on {0}", new object[]{System.Convert.ToString(del.Target)});
					del(SourceTermId, ManagerId, EmployeeId, QueueId, TableId, CheckId, SeatNum);
				} catch (System.Exception ex) {
					// Removing del means later raises of OrderScreen_TableCheckSeatChangedEvent
					// skip this subscriber.
					Receiver.OrderScreen_TableCheckSeatChangedEvent -= del;
					Debout.Write("Exception in OrderScreen_TableCheckSeatChanged call: {0}", new object[]{ex.Message});
					Debout.Write("Likely client disconnected from server");
				}
				Debout.Write(2, "OrderScreen_TableCheckSeatChanged Finished");
			}
		}
	}
}
