namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IAppletContext defines a description of an applet instance.
	/// </summary>
	public interface IAppletContext
	{
		/// <summary>
		/// Gets or sets the IApplet instance associated with this context.
		/// </summary>
		IApplet Applet{ get; set; }

		/// <summary>
		/// Identifies this instance for RetrieveAppletByMoniker.
		/// </summary>
		AppFormMoniker Moniker{ get; set; }

		string AliasName{ get; set; }
		
		/// <summary>
		/// Passed on as the firstTime flag of OnAppletShown.
		/// </summary>
		bool IsFirstTime{ get; set; }

		/// <summary>
		/// Undefined null will be returned with no error if caller is not doing showModal or showmodalasync.
		/// If the applet is showModal or ShowModalAsync:
		/// True means the caller closed the applet because user requested action, false means no action requested.
		/// </summary>
		bool? ModalResult { get; set; }
	}
}
