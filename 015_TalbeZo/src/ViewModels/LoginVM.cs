/*
 * Supplies the login form's choices and runs the login. The constructor lists non-server terminals
 * and all employees and preselects the first of each, for both the working employee and the
 * manager on duty. Choosing an employee or manager refreshes its job code list and picks its first
 * job code. The Login command logs in the manager first and then the employee on the same
 * terminal.
 */
using System.Collections.ObjectModel;
using System.Linq;
using AtgConnect;
using TalbeZo.Commands;
using AtgUX;
using TelteBex;

namespace TalbeZo.ViewModels {
  class LoginVM : BindableObject {
    private IAlohaEntities _AlohaEntities;

    private string _employeePassword;
    private string _employeeMagcard;
    private ObservableCollection<Terminal> _localTerminals;
    private Terminal _currentTerminal;
    private ObservableCollection<Employee> _employees;
    private Employee _currentEmployee;
    private JobCode _currentJobCode;

    private Employee _managerOnDuty;
    private JobCode _managerJobCode;
    private string _managerPassword;
    private string _managerMagcard;

    public LoginVM(IAlohaEntities alohaEntities) {
      _AlohaEntities = alohaEntities;
      _localTerminals = new ObservableCollection<Terminal>();
      var terminalOps = _AlohaEntities.TerminalOps;
      foreach (var termOp in terminalOps) {
        // Server terminals are left out of the choices; if none remain, CurrentTerminal stays
        // null.
        if (!(termOp.Data.IsServerTerminal)) {
          _localTerminals.Add(termOp.Data);
        }
      }

      if (_localTerminals.Count > 0) {
        CurrentTerminal = _localTerminals.First();
      }

      _employees = new ObservableCollection<Employee>();
      var emplys = _AlohaEntities.Employees;
      foreach (var emply in emplys) {
        _employees.Add(emply);
      }

      // Both selections go through the setters, so their job codes are chosen here too; with no
      // employees both stay null.
      CurrentEmployee = _employees.FirstOrDefault();
      ManagerOnDuty = _employees.FirstOrDefault();
    }

    #region Properties

    private IAlohaEntities AlohaEntities {
      get { return _AlohaEntities; }
    }

    public string EmployeePassword {
      get { return _employeePassword; }
      set {
        // Each setter in this class raises its change only when the new value compares unequal
        // with !=, so assigning the same value notifies nothing.
        if (_employeePassword != value) {
          _employeePassword = value;
          RaisePropertyChanged(() => EmployeePassword);
        }
      }
    }

    public string EmployeeMagcard {
      get { return _employeeMagcard; }
      set {
        if (_employeeMagcard != value) {
          _employeeMagcard = value;
          RaisePropertyChanged(() => EmployeeMagcard);
        }
      }
    }

    public ObservableCollection<Terminal> LocalTerminals {
      get { return _localTerminals; }
    }

    public Terminal CurrentTerminal {
      get { return _currentTerminal; }
      set {
        if(_currentTerminal != value) {
          _currentTerminal = value;
          RaisePropertyChanged(() => CurrentTerminal);
        }
      }
    }

    public ObservableCollection<Employee> Employees {
      get { return _employees; }
    }

    public Employee CurrentEmployee {
      get { return _currentEmployee; }
      set {
        if (_currentEmployee != value) {
          _currentEmployee = value;
          RaisePropertyChanged(() => CurrentEmployee);
          // The job code list is recomputed from the current employee on each read, so it is
          // announced along with the employee.
          RaisePropertyChanged(() => EmployeeJobCodes);
          if(_currentEmployee != null) {
            // Takes the first job code only when one exists and is non-null; otherwise
            // CurrentJobCode keeps its earlier value.
            if (_currentEmployee.AvailableJobCodes != null && _currentEmployee.AvailableJobCodes.Count > 0 &&
              _currentEmployee.AvailableJobCodes.First().JobCode != null) {
              CurrentJobCode = _currentEmployee.AvailableJobCodes.First().JobCode;
            }
          }
          else {
            CurrentJobCode = null;
          }
        }
      }
    }

    public JobCode CurrentJobCode {
      get { return _currentJobCode; }
      set {
        if(_currentJobCode != value) {
          _currentJobCode = value;
          RaisePropertyChanged(() => CurrentJobCode);
        }
      }
    }

    public ObservableCollection<JobCode> EmployeeJobCodes {
      get {
          // A new collection is returned on every read, so bindings pick up a new list only
          // through the change events raised by the employee setter.
          var jobCodes = new ObservableCollection<JobCode>();
          if (CurrentEmployee != null) {
            foreach (var job in CurrentEmployee.AvailableJobCodes) {
              jobCodes.Add(job.JobCode);
            }
          }
        return jobCodes;
      }
    }

    public Employee ManagerOnDuty {
      get { return _managerOnDuty; }
      set {
        if(_managerOnDuty != value) {
          _managerOnDuty = value;
          RaisePropertyChanged(() => ManagerOnDuty);
          RaisePropertyChanged(() => ManagerJobCodes);
          if(_managerOnDuty != null) {
            // Unlike the employee setter, this takes the first entry's job code even when that job
            // code is null.
            if (_managerOnDuty.AvailableJobCodes.Count > 0) {
              ManagerJobCode = _managerOnDuty.AvailableJobCodes.First().JobCode;
            }
          }
          else {
            ManagerJobCode = null;
          }
        }
      }
    }

    public JobCode ManagerJobCode {
      get { return _managerJobCode; }
      set {
        if (_managerJobCode != value) {
          _managerJobCode = value;
          RaisePropertyChanged(() => ManagerJobCode);
        }
      }
    }

    public ObservableCollection<JobCode> ManagerJobCodes {
      get {
        var jobCodes = new ObservableCollection<JobCode>();
        if (ManagerOnDuty != null) {
          foreach (var job in ManagerOnDuty.AvailableJobCodes) {
            jobCodes.Add(job.JobCode);
          }
        }
        return jobCodes;
      }
    }

    public string ManagerPassword {
      get { return _managerPassword; }
      set {
        if (_managerPassword != value) {
          _managerPassword = value;
          RaisePropertyChanged(() => ManagerPassword);
        }
      }
    }

    public string ManagerMagcard {
      get { return _managerMagcard; }
      set {
        if (_managerMagcard != value) {
          _managerMagcard = value;
          RaisePropertyChanged(() => ManagerMagcard);
        }
      }
    }
    #endregion

    #region OverwriteMethods

    protected override void InitCommands() {
      base.InitCommands();

      // Registers Login under the name "Login" in the inherited command table.
      this.Commands.AddCommand("Login", Login);
    }

    #endregion

    private void Login(object param) {
      // Terminal ops are looked up by the chosen terminal's id and shared by both login commands.
      var termOps = _AlohaEntities.FindTerminalOps(CurrentTerminal.Id);
      // The manager is logged in first with the final flag true, then the employee with it false;
      // both run through TestWindowVM.ExecuteCommand in that order.
      var logInCommand = new LogInCommand(CurrentTerminal, termOps, ManagerOnDuty, ManagerPassword, ManagerMagcard, ManagerJobCode, true);
      TestWindowVM.ExecuteCommand(logInCommand);
      logInCommand = new LogInCommand(CurrentTerminal, termOps, CurrentEmployee, EmployeePassword, EmployeeMagcard, CurrentJobCode, false);
      TestWindowVM.ExecuteCommand(logInCommand);
    }
  }
}
