/*
 * Tests the RenvaVia discount flow at two levels. ControllerTests drive RenvaViaController with
 * ScriptedPresenter, which returns a preset barcode result, and ScriptedProcessor, which returns a
 * preset approval or throws. They check what the controller reports for a read code, a cancelled
 * prompt, a discount needing no validation and a processor failure. BraretecProcessorTests run
 * ZallenixBraretecDiscountProcessor against the POS entities built by the shared BraretecPos
 * fixture, which prepares a temporary POS folder and the environment before the first test and
 * stops the CE connection monitor after the last. The two BRARETEC tests use different checks, 501
 * and 502, so the lock codes one leaves in the shared fixture cannot affect the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AlohaFOHLib;
using AtgConnect;
using AtgConnect.Helpers;
using RenvaVia;
using RenvaVia.Presenters;
using RenvaVia.Processor;
using RenvaVia.Processor.BRARETEC;
using TelteBex;
using Xunit;

namespace RenvaVia.Tests
{
    /// <summary>A terminal screen that answers the voucher prompt with a given result and keeps the messages shown.</summary>
    internal class ScriptedPresenter : IRenvaViaPresenter
    {
        /// <summary>
        /// Result that every GetBarcode call returns; it stays null where a test expects the
        /// controller not to prompt at all.
        /// </summary>
        public BarcodeResult Answer;
        /// <summary>
        /// Every message passed to ShowMessage, in order; the BRARETEC test expects exactly one
        /// after a duplicate code.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Count of GetBarcode calls, so a test can prove that the controller never asked for a
        /// voucher.
        /// </summary>
        public int Prompts;

        public Task<BarcodeResult> GetBarcode(int checkId) { Prompts++; return Task.FromResult(Answer); }
        public Task ShowMessage(int checkId, string message) { Messages.Add(message); return Task.FromResult(0); }
        public int TermId { get { return 1; } }
    }

    /// <summary>A processor that approves or rejects every voucher, or throws.</summary>
    internal class ScriptedProcessor : SybeDorDiscountProcessor
    {
        /// <summary>
        /// Answer to ValidationRequired; false lets the controller approve without prompting, as
        /// the second case of the cancel test expects.
        /// </summary>
        public bool Required = true;
        public DiscountApprovalState State = DiscountApprovalState.Approved;
        /// <summary>
        /// When set, ValidiateDiscount throws before the code is recorded, so a test can see how
        /// the controller treats a failing processor.
        /// </summary>
        public bool Throw;
        /// <summary>
        /// Codes that reached ValidiateDiscount, in call order; a cancelled prompt must leave this
        /// list empty.
        /// </summary>
        public readonly List<string> Validated = new List<string>();

        public Task<bool> ValidationRequired(DiscountType typeOfDiscount, int discountDatabaseId) { return Task.FromResult(Required); }
        public Task<DiscountStatus> ValidiateDiscount(DiscountType typeOfDiscount, int discountDatabaseId, string ident, int employeeId, int checkId, IRenvaViaPresenter presenter)
        {
            // The throw comes before Validated.Add, so a failing call leaves no code in the list.
            if (Throw) throw new InvalidOperationException("service down");
            Validated.Add(ident);
            return Task.FromResult(new DiscountStatus(State));
        }
        public void FinalizeDiscount(int termId, int checkId) { }
        public void DeleteCompOrPromo(int termId, int checkId, DiscountType discountType, int discountId, int discountDatabaseId) { }
    }

    public class ControllerTests
    {
        /// <summary>
        /// Builds a new controller for each call and blocks on Result for one promo validation; the
        /// numeric arguments are the same in every test, so only the presenter and processor decide
        /// the outcome.
        /// </summary>
        private static DiscountApprovalState Validate(ScriptedPresenter presenter, ScriptedProcessor processor)
        {
            var controller = new RenvaViaController(new NullLogWriter(), presenter, processor);
            return controller.ValidiateDiscount(DiscountType.Promo, 100, 100, 1, 1, 42, 30).Result;
        }

        [Fact]
        public void ValidiateDiscount_AsksForTheVoucher_AndTakesTheProcessorsAnswer()
        {
            var presenter = new ScriptedPresenter { Answer = new BarcodeResult(BarcodeResult.BarcodeStatus.Ok, "1234", null) };
            // The processor refuses here, so the expected NotApproved shows that the controller
            // passes on the processor's verdict rather than approving any code that was read.
            var processor = new ScriptedProcessor { State = DiscountApprovalState.NotApproved };
            Assert.Equal(DiscountApprovalState.NotApproved, Validate(presenter, processor));
            Assert.Equal(new[] { "1234" }, processor.Validated);
        }

        [Fact]
        public void ValidiateDiscount_CancelRejects_NoValidationOrAFailureAccepts()
        {
            // A cancelled prompt is expected to give NotApproved without the processor ever being
            // asked.
            var cancelled = new ScriptedPresenter { Answer = new BarcodeResult(BarcodeResult.BarcodeStatus.Canceled, "", "cancel") };
            var processor = new ScriptedProcessor();
            Assert.Equal(DiscountApprovalState.NotApproved, Validate(cancelled, processor));
            Assert.Empty(processor.Validated);

            var notAsked = new ScriptedPresenter();
            // With no validation required, the result is Approved and Prompts stays 0.
            Assert.Equal(DiscountApprovalState.Approved, Validate(notAsked, new ScriptedProcessor { Required = false }));
            Assert.Equal(0, notAsked.Prompts);

            var read = new ScriptedPresenter { Answer = new BarcodeResult(BarcodeResult.BarcodeStatus.Ok, "1234", null) };
            // A code is read but the processor throws; the test expects Approved, so a failing
            // validation does not block the discount.
            Assert.Equal(DiscountApprovalState.Approved, Validate(read, new ScriptedProcessor { Throw = true }));
        }
    }

    /// <summary>The POS stand-in's classes created directly: the licensed creation is refused by the stand-in.</summary>
    internal class DirectFohFactory : IAlohaConnectFactory
    {
        /// <summary>
        /// Every getter returns a new object; FenviviaFuncsClass is returned for the gift card
        /// interface and for all three funcs interfaces.
        /// </summary>
        public IFenviviaGiftCardActivation GetFenviviaFuncsGC() { return new FenviviaFuncsClass(); }
        public IFenviviaFuncs17 GetFenviviaFuncs() { return new FenviviaFuncsClass(); }
        public IFenviviaFuncs22 GetFenviviaFuncs22() { return new FenviviaFuncsClass(); }
        public IFenviviaFuncs24 GetFenviviaFuncs24() { return new FenviviaFuncsClass(); }
        public IFenviviaDepot GetFenviviaDepot() { return new FenviviaDepotClass(); }
        public IARadApi GetARadApi() { return new CARadApiClass(); }
        public IUpiFohUtil GetUpiFohUtil() { return new CUpiFohUtilClass(); }
        public IFenviviaTransLog2 GetFenviviaTransLog() { return new FenviviaTransLogClass(); }
        public IFenviviaPrinter GetFenviviaPrinter() { return new FenviviaPrinterClass(); }
        public IAlohaData GetAlohaData() { return new AlohaDataFOHClass(); }
        public InterceptAlohaPeripherals GetInterceptPeripherals() { return new InterceptAlohaPeripheralsClass(); }
        public InterceptAlohaDiscounts GetInterceptAlohaDiscounts() { return new InterceptAlohaDiscountsClass(); }
    }

    /// <summary>
    /// The POS stand-in with a voucher promo (30, codes 1000-1999) and no back office (no SERVER): the
    /// BRARETEC CE service stays offline, so codes are approved and confirmed offline. At the end the
    /// CE connection monitor is stopped, so the test process can exit.
    /// </summary>
    public class BraretecPos : IDisposable
    {
        public BraretecPos()
        {
            // A GUID in the folder name gives each fixture an empty folder of its own under the
            // temp directory.
            string pos = Path.Combine(Path.GetTempPath(), "renvavia-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(pos, "TMP"));
            Directory.CreateDirectory(Path.Combine(pos, "EXTDATA"));
            File.WriteAllText(Path.Combine(pos, "aloha.ini"), "[Aloha]\r\nUnitNumber=7\r\n");
            string data = Path.Combine(pos, "foh-data.txt");
            // Copies the foh-data.txt that ships next to the FohState assembly and appends promo
            // 30 with codes 1000 to 1999; that range is why "1500" is approved and "999" is not in
            // the tests below.
            File.WriteAllLines(data, File.ReadAllLines(Path.Combine(Path.GetDirectoryName(typeof(FohState).Assembly.Location), "foh-data.txt"))
                .Concat(new[] { "21 30 NAME=\"Voucher\" AMOUNT=5 LOWCODE=1000 HIGHCODE=1999" }));
            // Loaded only after the file is complete, so the appended promo is part of the state.
            FohState.Load(data);
            // The variables are set before GetAlohaEntities runs and are process-wide, so they
            // remain in force for every later test in the process.
            Environment.SetEnvironmentVariable("SERVER", null);
            Environment.SetEnvironmentVariable("IBERDIR", pos);
            Environment.SetEnvironmentVariable("iberdir", pos);
            Environment.SetEnvironmentVariable("TERM", "1");
            // The entities are created from DirectFohFactory first, then InitializeAlohaEntities
            // runs once the environment above is in place.
            Entities = AlohaEntitiesFactory.GetAlohaEntities(new DirectFohFactory());
            AlohaEntitiesFactory.InitializeAlohaEntities();
        }

        /// <summary>
        /// Assigned once, in the constructor, and shared with every test of the class through the
        /// fixture.
        /// </summary>
        public IAlohaEntities Entities { get; private set; }

        public void Dispose()
        {
            // Reads the private static field BraretecCeService by reflection; if the field is
            // renamed, GetField returns null and GetValue throws, and if its type changes the cast
            // throws, so Dispose fails either way.
            var service = (LorroVel.ProcessorConnection<SybeDorWSHttpService.IBraretecCeProcessor>)typeof(BraretecCeProcessor)
                .GetField("BraretecCeService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            service.StopMonitor = true;
        }
    }

    /// <summary>
    /// xUnit creates one BraretecPos for all tests in this class and disposes it after the last
    /// one, so the POS setup runs only once.
    /// </summary>
    public class BraretecProcessorTests : IClassFixture<BraretecPos>
    {
        private readonly IAlohaEntities m_Entities;

        public BraretecProcessorTests(BraretecPos pos)
        {
            m_Entities = pos.Entities;
        }

        [Fact]
        public void Voucher_IsLockedOnceOnTheCheck_AndConfirmedWhenTheCheckCloses()
        {
            // A new processor for each test, over the shared entities.
            var processor = new ZallenixBraretecDiscountProcessor(m_Entities, new NullLogWriter());
            var presenter = new ScriptedPresenter();
            // The same code on the same check twice: the first call is approved and the second
            // refused.
            Assert.Equal(DiscountApprovalState.Approved, processor.ValidiateDiscount(DiscountType.Promo, 30, "1500", 100, 501, presenter).Result.ApprovalState);
            Assert.Equal(DiscountApprovalState.NotApproved, processor.ValidiateDiscount(DiscountType.Promo, 30, "1500", 100, 501, presenter).Result.ApprovalState);
            // Single also asserts that exactly one message was shown, so the first approval showed
            // none.
            Assert.Contains("already on check", presenter.Messages.Single());

            // Finalizing terminal 1, check 501 is what turns the offline approval into a confirmed
            // lock code.
            processor.FinalizeDiscount(1, 501);
            // A new CheckSessionData reads back the lock codes of check 501; Single proves that
            // the refused duplicate was not stored.
            LockCode stored = new CheckSessionData(m_Entities, new NullLogWriter()).GetAllLockCodes(501).Single();
            Assert.Equal("1500", stored.SerialNumber);
            Assert.True(stored.ApprovedOffline && stored.Confirmed);
        }

        [Fact]
        public void Voucher_OutsideThePromoRangeOrNotANumber_IsNotApproved()
        {
            var processor = new ZallenixBraretecDiscountProcessor(m_Entities, new NullLogWriter());
            var presenter = new ScriptedPresenter();
            // 999 is below the promo's lowest code of 1000, "12A" is not a number and the third
            // code is empty; all three must be refused.
            Assert.Equal(DiscountApprovalState.NotApproved, processor.ValidiateDiscount(DiscountType.Promo, 30, "999", 100, 502, presenter).Result.ApprovalState);
            Assert.Equal(DiscountApprovalState.NotApproved, processor.ValidiateDiscount(DiscountType.Promo, 30, "12A", 100, 502, presenter).Result.ApprovalState);
            Assert.Equal(DiscountApprovalState.NotApproved, processor.ValidiateDiscount(DiscountType.Promo, 30, "", 100, 502, presenter).Result.ApprovalState);
            // Null rather than an empty list is the expected answer when no code was locked on
            // check 502.
            Assert.Null(new CheckSessionData(m_Entities, new NullLogWriter()).GetAllLockCodes(502));
        }
    }
}
