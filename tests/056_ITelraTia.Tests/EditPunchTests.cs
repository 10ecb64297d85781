using AlohaTransactionGateway;
using ITelraTia;
using Xunit;

namespace ITelraTia.Tests
{
	public class EditPunchTests
	{
		// The punch editor works only with an active licence that lists the "ep" feature. The plug-in
		// loads without one (AlwaysLoad), but the host gets no object to publish.
		[Fact]
		public void WithoutLicenceThePunchEditorIsNotCreated()
		{
			PlugInAssembly plugIn = new PlugInLoader(name => name == "TelraTia", line => { }).Load(typeof(EditPunch).Assembly.Location);

			Assert.True(plugIn.Loaded, plugIn.Reason);
			Assert.Null(EditPunch.CreateObject());
		}
	}
}
