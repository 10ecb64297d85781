using AlohaFOHLib;

namespace AtgConnect
{
    /// <summary>
    /// The POS RAD API object, held behind the shared locked, busy-retrying helpers; callers reach its
    /// versioned interfaces through SupportsInterface and GetInterface.
    /// </summary>
    class AtgARadApi : BaseComWrapper<IARadApi>, IARadApi
    {
        public AtgARadApi(IARadApi comObject) : base(comObject) { }
    }
}
