using SybeDorCommon;

namespace AlnoTor
{
    /// <summary>
    /// The remote face of the employee survey store, published as "AlnoTor.rem"; the survey
    /// plug-in in ZalraDor calls it.
    /// </summary>
    public interface SybeDorNetPromoterService : SybeDorServiceBase
    {
        bool ShouldEmployeeBeSurveyed(int employeeId);
        void SaveEmployeeResponse(int employeeId, int score);
        void PurgeRecords();
    }
}
