/*
 * Declares the contract for user prompts and their results: implementations show message boxes,
 * selection lists and receipt messages, answer pings, and apply or delete promos and comps on a
 * check. Prompt outcomes return as a serializable record of text, index, pressed button and box
 * kind.
 */
using System;
using System.Windows.Forms;

namespace SybeDorFohUiPrompt
{
	[Serializable()]
	public class ZallenixMessageResult
	{
		public string Message;
		public int SelectedIndex;
		public DialogResult ButtonPressed;
		public ZallenixMessageBoxType MessageBoxType;
	}

	[Serializable()]
	public enum ZallenixMessageBoxType
	{
		/// <summary>
		/// The first six names match the Windows Forms MessageBoxButtons members; the last four
		/// have no counterpart there.
		/// </summary>
		OK, 
		OKCancel, 
		AbortRetryIgnore, 
		YesNoCancel, 
		YesNo, 
		RetryCancel, 
		Standard, 
		Numeric, 
		Alphanumeric, 
		List 
	}

	public interface IUserPrompts
	{
		ZallenixMessageResult ShowMessage(string text, ZallenixMessageBoxType typeOfBox);
		ZallenixMessageResult ShowSelection(string[] messages);

		int AddReceiptMessage(int checkId, string message);
		int AddReceiptMessage(string message);
		void RemoveReceiptMessage(int checkId);
		
		bool Ping();
		
		int ApplyPromo(int termId, int managerId, int checkId, int databasePromoId, double amount, string ident, int entryId);
		int ApplyComp(int termId, int managerId, int checkId, int databaseCompId, double amount, string ident, int entryId);
		
		bool DeletePromo(int termId, int managerId, int checkId, int checkPromoId);
		bool DeleteComp(int termId, int managerId, int checkId, int checkCompId);
	}
}
