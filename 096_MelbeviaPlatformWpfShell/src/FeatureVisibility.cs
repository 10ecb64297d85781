namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// <i>FeatureVisibility</i> defines a sparse mask for menu entry, open enabling as well as display control.
	/// </summary>
	public enum FeatureVisibility
	{
		/// <summary>
		/// Always means the menu item is invisible unless valid no matter what as far as open enabling configuration is concerned.
		/// </summary>
		Always	 = 0,
		
		/// <summary>
		/// SignedIn means the menu item is invisible unless valid always and when the operator is signed in.
		/// </summary>
		SignedIn	 = 1,
		
		/// <summary>
		/// SignedOut means the menu item is invisible unless valid always and when the operator is signed out.
		/// </summary>
		SignedOut = 2,
		
		/// <summary>
		/// OperatorSecurity means the menu item is invisible unless the command is in the operator's security set.
		/// </summary>
		OperatorSecurity	 = 3,
		
		/// <summary>
		/// Never means the menu item is removed from the command list and menu display independent of other parameters.
		/// </summary>
		Never	 = 4,
	}
}
