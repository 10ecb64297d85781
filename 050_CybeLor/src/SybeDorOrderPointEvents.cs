/*
 * Declares the events an order point raises as a check starts, changes, ends or is cancelled and
 * as a terminal logs in or out, plus the terminal state a listener can read.
 */
using System;
using SybeDorCommon;

namespace CybeLor
{
	public interface SybeDorOrderPointEvents : SybeDorServiceBase
	{
		event StartOrderDel StartOrderEvent;
		event EndOrderDel EndOrderEvent;
		event UpdateOrderDel UpdateOrderEvent;
		/// <summary>
		/// Cancel passes only the terminal and check ids, the same pair DisplayCancelData holds,
		/// rather than a full DisplayUpdateData.
		/// </summary>
		event OrderCancelDel CancelOrderEvent;
		event OrderTerminalDel LogInEvent;
		event OrderTerminalDel LogOutEvent;

		int TerminalId { get; }
		bool DrivesDisplayBoard { get; }
		bool IsLoggedIn { get; }
	}

	[Serializable]
	public delegate void StartOrderDel(DisplayUpdateData data);
	[Serializable]
	public delegate void UpdateOrderDel(DisplayUpdateData data);
	
	[Serializable]
	public delegate void EndOrderDel(DisplayUpdateData data);
	[Serializable]
	public delegate void OrderActionDel();
	[Serializable]
	public delegate void OrderCancelDel(int terminalId, int checkId);
	[Serializable]
	public delegate void OrderTerminalDel(int terminalId);
}
