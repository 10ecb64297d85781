using TelteBex;

namespace CheckOperations
{
    /// <summary>
    /// The activity plug-in's events: log-in and log-out, custom activities, end of day and the check
    /// events, plus the log writer.
    /// </summary>
    internal interface ICheckOperations
    {
        ILogWriter GetLogWriter();
        void CloseCheck(QuadTypes.IntQuad check);
        void EmployeeLoggedIn(int employeeId);
        void EmployeeLoggedOut(int employeeId);
        void Initialize();
        void ProcessCustomActivity(string activityName);
        void ProcessEndOfDay(bool isMaster);
        void UpdateItems(FourIntTypes.IntQuartet items);
        void DeletePromo(SevenIntTypes.SevenIntTuple promo);
        void DeleteItems(SixIntTypes.SixIntTuple items);
    }
}
