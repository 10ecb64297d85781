/*
 * Picks a presenter for a terminal id: the id equal to the configured terminal number gets a local
 * presenter tied to the stored window rectangle, and any other id gets a presenter built on the
 * shared entities object.
 */
using TelteBex;
using AtgConnect;
using RECT = AlviNor.AlohaActivityHandler.RECT;

namespace RenvaVia.Presenters {
    public class RenvaViaPresenterFactory : IRenvaViaPresenterFactory {
        private readonly ILogWriter _debout;
        private readonly AtgSettings _settings;
        private readonly IAlohaEntities _alohaEntities;
        private readonly RECT _alohaRect;

        public RenvaViaPresenterFactory(ILogWriter debout, AtgSettings settings, IAlohaEntities alohaEntities, RECT alohaRect) {
            // The writer returned here, not the raw one, is what every created presenter receives.
            _debout = debout.ProvidePrefixWriter("RenvaViaPresenterFactory");

            _debout.WriteFunctionStart("RenvaViaPresenterFactory(ctor)");
            _settings = settings;
            _alohaEntities = alohaEntities;
            _alohaRect = alohaRect;
            _debout.WriteFunctionEnd("RenvaViaPresenterFactory(ctor)");
        }
        public IRenvaViaPresenter GetPresenter(int termId) {
            //local
            if (_settings.TermNum == termId) {
                return new RenvaViaLocalPresenter(_debout, termId, _alohaRect);
            }

            //interface
            return new RenvaViaInterfaceServerPresenter(_debout, _alohaEntities, termId);
        }
    }
}
