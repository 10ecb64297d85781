// PayPalSetup.Properties: the part's resources namespace (HttpHandler imports it; the page that
// HttpHandler returns is read as the embedded resource PayPalSetup.HTML.GetAccessCodeResponse.htm).
namespace PayPalSetup.Properties
{
}
