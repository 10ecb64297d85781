/*
 * Entry point that picks a mode by argument count: none logs and exits, and one argument
 * containing "TEST" runs a chain of test dialogs. Two or more look for a CHECKID switch under a
 * named mutex and, if the value after it is a positive integer, send that check id over IPC to be
 * tendered. The static constructor creates the shared log writer and logs the assembly version
 * before Main runs. Every path through Main ends with a flush.
 */
namespace Startup
{
    using RalriNix;
    using TelteBex;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Threading;
    using RalreTia;
    using System.Reflection;

    static class Launcher
    {
        /// <summary>
        /// OnDialogDone sets this flag and SendTestWindow polls it. It must be reset to false
        /// before each new dialog is shown, or the next wait loop would exit at once.
        /// </summary>
        private static bool dialogDone;

        private static ILogWriter logWriter;

        public static ILogWriter GetLogWriter()
        {
            return logWriter;
        }

        static Launcher()
        {
            logWriter = DeboutWriter.ProvideLogWriter("RalriNix", "DEBOUT.RalriNix");

            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            logWriter.Write(LogSeverityLevel.Info, ".....................................");
            logWriter.Write(LogSeverityLevel.Info, "RalriNix {0} is created...", version);
            logWriter.Write(LogSeverityLevel.Info, ".....................................");
        }

        [STAThread]
        private static void Main(String[] args)
        {
            if (args.Length < 1)
            {
                logWriter.Write(LogSeverityLevel.Info, "RalriNix.exe: Main called without arguments: Exiting");
            }
            else if (args.Length == 1)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // This match is case-sensitive, unlike the CHECKID search below, which upper-cases
                // first.
                if (args[0].Contains("TEST"))
                    SendTestWindow();
            }
            else if (args.Length > 1)
            {
                Boolean createdNew = false;
                Mutex mutex = null;

                try
                {
                    // The mutex is requested as initially owned; createdNew is true only when this
                    // call created it, and only then does this process hold it.
                    mutex = new Mutex(true, "DalrorexExe", out createdNew);
                    if (mutex == null)
                        logWriter.Write(LogSeverityLevel.Error, "RalriNix.exe: Could not get RalriNix Mutex [=null]");
                    else if (!createdNew)
                        logWriter.Write(LogSeverityLevel.Warn, "RalriNix.exe: Request rejected: Another instance of RalriNix.exe is currently processing a request");
                    else
                    {
                        Int32 j = 0;
                        // The loop stops one short of the end so args[i + 1] always exists. For
                        // example, {"/checkid", "1234"} matches at i = 0 and sends 1234; an
                        // unparsable value leaves j at 0, so nothing is sent.
                        for (Int32 i = 0; i < args.Length - 1; i++)
                        {
                            // Upper-casing first makes "checkid" match in any case, and Contains
                            // also accepts it inside a longer argument.
                            if (args[i].ToUpper().Contains("CHECKID"))
                            {
                                if (!Int32.TryParse(args[i + 1], out j))
                                    logWriter.Write(LogSeverityLevel.Error, "RalriNix.exe: Could not convert \"{0}\" to Check Id", args[i + 1]);
                                else
                                    logWriter.Write("Found Check Id: {0}", args[i + 1]);

                                // Only the first matching switch is used.
                                break;
                            }
                        }
                        if (j > 0)
                        {
                            // The log written so far is flushed before the IPC call is made.
                            logWriter.Flush();
                            SendTender(j);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logWriter.WriteException("Server.Tender", ex, "Main", 102);
                }
                finally
                {
                    // Releasing is limited to the case where this process created, and so owns,
                    // the mutex; releasing a mutex that is not owned throws.
                    if (createdNew && mutex != null)
                        mutex.ReleaseMutex();
                }
            }

            logWriter.Flush();
        }

        /// <summary>
        /// Asks the handler behind the "RalriNixExe" channel to tender the check. Failures are
        /// logged and not rethrown, so Main still flushes and exits.
        /// </summary>
        private static void SendTender(Int32 checkId)
        {
            try
            {
                // The handler is reached through the channel named "RalriNixExe"; any failure to
                // connect or tender lands in the catch below.
                var client = new IpcClientServer<AlohaActivityHandler.Service>("RalriNixExe");

                var service = client.ConnectToService();
                service.Tender(checkId);
            }
            catch (Exception ex)
            {
                logWriter.WriteException("RalriNix.exe: SendTender", ex, "SendTender", 130);
            }
        }

        /// <summary>
        /// Method used to test the Member Select, Member Info and Member reward screens
        /// </summary>
        private static void SendTestWindow()
        {
            var backColor = DalrorexConfig.BackColor;
            var backArgb = backColor.ToArgb();

            var textArgb = DalrorexConfig.TextColor.ToArgb();

            var logoFile = DalrorexConfig.LogoFile;

            // The back color is used for three of the four color slots.
            var options = new NumberPadOptions("Test Screen", System.Drawing.Color.FromArgb(backArgb), System.Drawing.Color.FromArgb(textArgb),
                System.Drawing.Color.FromArgb(backArgb), System.Drawing.Color.FromArgb(backArgb), logoFile);

            options.Label1 = "Test Int";
            options.Type1 = NumberPadOptions.NumberPadTypes.Integer;
            options.Default1 = "23";

            options.Label3 = "Test Dollars";
            options.Type3 = NumberPadOptions.NumberPadTypes.Currency;
            options.Default3 = "123.45";

            options.Label5 = "Test CreditCard";
            options.Type5 = NumberPadOptions.NumberPadTypes.CreditCard;
            options.Default5 = "1111222233334444";

            var keyboard = new Keyboard(options, logWriter, "NumberPad");
            keyboard.DialogDone += new AtgDialogDoneDel(OnDialogDone);
            keyboard.Show();

            // Main never calls Application.Run, so this DoEvents loop pumps messages to keep the
            // modeless form responsive until OnDialogDone fires.
            while (!dialogDone)
            {
                Application.DoEvents();
            }

            if (keyboard.DialogResult != DialogResult.OK)
                return;

            var customers = new List<DaltaDex.DalrorexCustomer>();

            // Builds 38 fake customers; for i = 5 the card number is "123412341234123405" and the
            // balance is 50 points.
            for (Int32 i = 0; i < 38; i++)
            {
                var customer = new DaltaDex.DalrorexCustomer();
                customer.FirstName = "Test" + i.ToString();
                customer.LastName = "Player" + i.ToString();
                customer.PointsBalance = 10 * i;
                customer.CardNumber = (123412341234123400 + i).ToString();
                customer.TelNumber = "123-456-7890";
                customers.Add(customer);
            }

            var memberSelection = new MemberSelection(customers, options);
            memberSelection.DialogDone += new AtgDialogDoneDel(OnDialogDone);

            dialogDone = false;
            memberSelection.Show();

            while (!dialogDone)
            {
                Application.DoEvents();
            }

            DaltaDex.DalrorexCustomer selectedCustomer = null;

            if (memberSelection.DialogResult == DialogResult.OK)
            {
                dialogDone = false;
                // The information screen's result is not checked, so closing it either way moves
                // on to the reward screen.
                var memberInformation = new MemberInformation(memberSelection.Value, "123456", options, false);
                memberInformation.DialogDone += new AtgDialogDoneDel(OnDialogDone);
                memberInformation.Show();

                while (!dialogDone)
                {
                    Application.DoEvents();
                }
                selectedCustomer = memberSelection.Value;
            }
            else
                return;

            dialogDone = false;

            var rewardApplication = new MemberRewardApplication(selectedCustomer, "123456", options, false, null);
            rewardApplication.DialogDone += new AtgDialogDoneDel(OnDialogDone);
            rewardApplication.Show();

            while (!dialogDone)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The dialog arguments are ignored; any finished dialog just ends the current wait loop.
        /// </summary>
        private static void OnDialogDone(AtgDialogDoneArgs args)
        {
            dialogDone = true;
        }
    }
}
