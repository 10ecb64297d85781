namespace TalvaTor
{
	/// <summary>
	/// Declares methods 
	/// </summary>
	public interface ICustomerProfileController
	{
		/// <summary>
		/// Method declares actions to process applying 'usual order' for assigned customer
		/// </summary>
		void ApplyUsualOrder(Customer customer, ItemOrder order);

		/// <summary>
		/// Method declares actions to process applying valid discount for assigned customer
		/// </summary>
		void ApplyDiscount(Customer customer);

		/// <summary>
		/// Method declares actions to process resetting applied discount to default values for assigned customer
		/// </summary>
		void ResetDiscounts(Customer customer);

		/// <summary>
		/// Methods declares actions to process unassigning profile from current database customer
		/// </summary>
		void UnassignCustomer(Customer customer);

		/// <summary>
		/// Method declares actions to process closing on remote controller side
		/// </summary>
		void OnCloseCustomerProfile();
	}
}
