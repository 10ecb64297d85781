/*
 * Asks a terminal, by id, to open a URL or refresh a check.
 */
using DaltaDex;
using FenbeRia;
using AlroLix;

namespace Zallenix.Loyalty.TelteTor.Amob
{
    public interface IAmobNotifications
    {
        void RaiseOpenUrl(int termId, OpenUrlEventInfo details);
        void RaiseRefreshCheck(int termId, int checkId);
    }
}
