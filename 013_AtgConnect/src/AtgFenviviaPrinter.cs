/*
 * Wraps a printer COM object so that listing printers and printing a stream both run through the
 * POS-busy retry helpers of BaseComWrapper, labelled by method name.
 */
using AlohaFOHLib;

namespace AtgConnect
{
    class AtgFenviviaPrinter : BaseComWrapper<IFenviviaPrinter>, IFenviviaPrinter
    {
        public AtgFenviviaPrinter(IFenviviaPrinter comObject) : base(comObject) { }

        public string GetAllPrinters()
        {
            return ComPosRetryReturning<string>("GetAllPrinters", delegate
            {
                return _comObject.GetAllPrinters();
            } );
        }

        public void PrintStream( string bszStream )
        {
            ComPosRetryVoid("PrintStream", delegate
            {
                _comObject.PrintStream(bszStream);
            } );
        }
    }
}
