using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlohaFOHDriver;
using AlohaFOHLib;
using Xunit;

namespace AtgPaymentCodeApp.Tests
{
    /// <summary>
    /// The FOH stand-in creates the interceptor and raises the mobile-pay button's Custom event; the
    /// dialog runs on its own thread, as in the POS.
    /// </summary>
    public class PaymentCodeDialogTests
    {
        private static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
                Thread.Sleep(10);
            return done();
        }

        [Fact]
        public void MobilePayButtonOpensTheDialogWhichTakesCodeReadsUntilClosed()
        {
            // The back-office code service is looked for on this machine; nothing answers there,
            // so the dialog's lists stay empty.
            Environment.SetEnvironmentVariable("SERVER", null);
            Environment.SetEnvironmentVariable("server", "127.0.0.1");
            FohState.EnsureLoaded();
            var host = new FohHost(TextWriter.Null);
            Assert.NotNull(host.Create(typeof(AtgAlohaActivityHandler)));

            host.Raise("Custom", FohHost.Values("Name", "mobilepay_plugin"));
            Assert.True(WaitFor(() => Application.OpenForms.OfType<MainForm>().Any(f => f.IsHandleCreated && f.Visible)));
            MainForm form = Application.OpenForms.OfType<MainForm>().Single();

            // While the dialog is open, reads of the card reader go to the dialog.
            Assert.True(host.Swipe("QR4711", "", "", "", ""));

            form.Invoke(new MethodInvoker(() =>
            {
                Control cancel = form.Controls.Find("Cancel_ID", true).Single();
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cancel, new object[] { EventArgs.Empty });
            }));
            Assert.True(WaitFor(() => !Application.OpenForms.OfType<MainForm>().Any()));
            Assert.True(WaitFor(() => !host.Swipe("QR4711", "", "", "", "")));
        }
    }
}
