/*
 * Decides from an input type whether barcode and magnetic card input should be registered. Both
 * methods return false for any value they do not list, and the barcode set is the card set plus
 * IT_BARCODE.
 */
namespace AlviNor
{
	public static class InputTypeExtensions
	{
		public static bool ShouldRegisterBarcode(this InputType inputTypeValue)
		{
			var shouldRegister = false;

			switch (inputTypeValue)
			{
				case InputType.IT_ASSIGN:
				case InputType.IT_QUERYBALANCE:
				case InputType.IT_LOYALTYACTIVATION:
				case InputType.IT_RENEWCARD:
				case InputType.IT_REFUNDACTIVATION:
				// IT_BARCODE is the only value that enables barcode registration without enabling
				// magnetic card registration.
				case InputType.IT_BARCODE:
					shouldRegister = true;
					break;
			}

			return shouldRegister;
		}

		public static bool ShouldRegisterMagCard(this InputType inputTypeValue)
		{
			var shouldRegister = false;

			switch (inputTypeValue)
			{
				case InputType.IT_ASSIGN:
				case InputType.IT_QUERYBALANCE:
				case InputType.IT_LOYALTYACTIVATION:
				case InputType.IT_RENEWCARD:
				case InputType.IT_REFUNDACTIVATION:
					shouldRegister = true;
					break;
			}

			return shouldRegister;
		}
	}
}
