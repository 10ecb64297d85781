/*
 * Declares read-only access to one shift record: in and out times, rate and wages, end-of-day
 * flags, terminal, occasion and job.
 */
namespace AtgConnect
{
    public interface IShiftOps : IOpsBase
    {
        bool Used { get; }
        bool Selected { get; }
        string In { get; }
        string Out { get; }
        double Rate { get; }
        double Wages { get; }
        bool Eod { get; }
        bool OnbreakEod { get; }
        int OccasionId { get; }
        int TermId { get; }
        EmployeeJob EmployeeJob { get; }
    }
}
