using System;


namespace AtgConnect.UserMessages
{
    #region GuestCheckMessage

    /// <summary>
    /// Plain serializable data holders with no initializers, so array properties are null until
    /// set.
    /// </summary>
    [Serializable()]
    public class GuestCheckMessage
    {
        #region Auto-Implemented Properties

         public int Id { get; set; }
         public string Name { get; set; }
         public string[] TitleLines { get; set; }
         public string[] MessageLines { get; set; }

        #endregion
    }

    #endregion

				
    #region WaiveBreakMessage
    [Serializable()]
    public class WaiveBreakMessage
    {
        #region Auto-Implemented Properties
        public int Id { get; set; }
        public string Description { get; set; }
        public string[] TextLines { get; set; }
        #endregion
    }

    #endregion
				
    #region BreakReminderMessage
    [Serializable()]
    public class BreakReminderMessage
    {
        #region Auto-Implemented Properties
        public int Id { get; set; }
        public string Description { get; set; }
        public string[] TextLines { get; set; }
        #endregion
    }

    #endregion
				
    #region ClockInMessage
    [Serializable()]
    public class ClockInMessage
    {
        #region Auto-Implemented Properties

        public int Id { get; set; }
        public int EmployeeId { get; set; }
        public int JobCodeId { get; set; }
        public string[] TextLines { get; set; }

        #endregion
    }

    #endregion
				
    #region MainScreenMessageMessage
    /// <summary>
    /// Same pattern as the other message classes; MessageLines is null until assigned.
    /// </summary>
    [Serializable()]
    public class MainScreenMessage
    {
        #region Auto-Implemented Properties

        public int Id { get; set; }

        public bool DisplayOnPole { get; set; }

        public string[] MessageLines { get; set; }

        #endregion		
    }
    #endregion
}
