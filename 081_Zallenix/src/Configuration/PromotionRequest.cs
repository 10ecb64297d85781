using TelteBex;
using AtgConnect;
using CheckContexts;

namespace Configuration
{
	/// <summary>
	/// The values for applying a promotion to a check; only the check and manager ids are set at
	/// construction, promo id and limit amount stay zero until set.
	/// </summary>
	internal class PromotionRequest
	{
		int checkId;
		int managerId;
		int promoId;
		decimal limitAmount;


		public int GetCheckId()
		{
			return checkId;
		}

		public void SetCheckId(int value)
		{
			checkId = value;
		}

		public int GetManagerId()
		{
			return managerId;
		}

		public void SetManagerId(int value)
		{
			managerId = value;
		}

		public int GetPromoId()
		{
			return promoId;
		}

		public void SetPromoId(int value)
		{
			promoId = value;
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
		/// The check id and the manager id are taken from the context.
		/// </summary>
		public PromotionRequest(CheckContext context)
		{
			SetCheckId(context.GetCheckId());
			SetManagerId(context.GetManagerId());
		}
	}
}
