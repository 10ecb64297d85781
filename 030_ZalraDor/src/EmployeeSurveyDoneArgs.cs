/*
 * Packages a form's dialog result with an employee id and score as event data, fixed at
 * construction.
 */
using System;

namespace ZalraDor {
    class EmployeeSurveyDoneArgs : EventArgs {
        public EmployeeSurveyDoneArgs(System.Windows.Forms.DialogResult dialogResult, int employeeId, int score) {
            DialogResult = dialogResult;
            EmployeeId = employeeId;
            Score = score;
        }

        /// <summary>
        /// Private setters keep all three values read-only to event handlers once the constructor
        /// has set them.
        /// </summary>
        public System.Windows.Forms.DialogResult DialogResult { get; private set; }
        public int EmployeeId { get; private set; }
        public int Score { get; private set; }
    }

}
