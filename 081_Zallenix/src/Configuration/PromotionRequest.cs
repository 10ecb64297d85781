using TelteBex;
using AtgConnect;
using CheckContexts;

namespace Configuration
{
	/// <summary>
	/// Holds per-terminal values; only store and terminal numbers are set at construction, batch
	/// number and limit amount stay zero until set.
	/// </summary>
	internal class TerminalSettings
	{
		int storeNumber;
		int terminalNumber;
		int batchNumber;
		decimal limitAmount;


		public int GetStoreNumber()
		{
			return storeNumber;
		}

		public void SetStoreNumber(int value)
		{
			storeNumber = value;
		}

		public int GetTerminalNumber()
		{
			return terminalNumber;
		}

		public void SetTerminalNumber(int value)
		{
			terminalNumber = value;
		}

		public int GetBatchNumber()
		{
			return batchNumber;
		}

		public void SetBatchNumber(int value)
		{
			batchNumber = value;
		}

		public decimal GetLimitAmount()
		{
			return limitAmount;
		}

		public void SetLimitAmount(decimal value)
		{
			limitAmount = value;
		}

		/// <summary>
		/// Store number is taken from the context's check id and terminal number from its manager
		/// id.
		/// </summary>
		public TerminalSettings(CheckContext context)
		{
			SetStoreNumber(context.GetCheckId());
			SetTerminalNumber(context.GetManagerId());
		}
	}
}
