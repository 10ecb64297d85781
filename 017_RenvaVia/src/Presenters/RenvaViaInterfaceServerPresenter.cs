/*
 * Presenter for the interface that keeps a terminal id, an entity source and its own log writer.
 * TermId returns the id given to the constructor.
 */
using System;
using System.Threading.Tasks;
using AtgConnect;
using TelteBex;

namespace RenvaVia.Presenters
{
    /// <summary>
    /// Asynchroneous server interface to aloha driver executing in the aloha base application.
    /// </summary>
    public class RenvaViaInterfaceServerPresenter : IRenvaViaPresenter
    {
        private readonly int _termId;
        private readonly ILogWriter Debout;
        private readonly IAlohaEntities AlohaEntities;

        public RenvaViaInterfaceServerPresenter(ILogWriter debout, IAlohaEntities alohaEntities, int termId)
        {
            // The writer is built from the root of the one passed in, so entries carry this
            // class's prefix whatever prefix the caller's writer had.
            Debout = debout.ProvideRootPrefixWriter().ProvidePrefixWriter("RenvaViaInterfaceServerPresenter");
            // Logs the writer that was passed in, not the derived one.
            Debout.WriteFunctionStart("RenvaViaInterfaceServerPresenter(ctor)", debout, termId);
            _termId = termId;
            AlohaEntities = alohaEntities;
            Debout.WriteFunctionEnd("RenvaViaInterfaceServerPresenter(ctor)");
        }

        public async Task<BarcodeResult> GetBarcode(int checkId)
        {
            throw new NotImplementedException();
        }

        public Task ShowMessage(int checkId, string message)
        {
            throw new NotImplementedException();
        }

        public int TermId
        {
            get { return _termId; }
        }
    }
}
