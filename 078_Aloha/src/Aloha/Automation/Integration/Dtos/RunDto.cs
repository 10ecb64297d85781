/*
 * Defines a serializable DTO hierarchy whose ToString is its EntityDescription and whose Clone
 * builds an independent copy. ResultDto carries a numeric run status with descriptions. RunDto
 * holds timing, ordering, enablement and breakpoint state plus a ResultDto that starts at status
 * 0. The four setup run types differ only in their fixed description and in the concrete instance
 * they pass to the shared CloneRun copy routine. Properties are tagged with SerializedWithKey
 * numbers and types with TypeCodes values.
 */
using System;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Dtos
{
	[Serializable]
	public abstract class DataTransferObject
	{
		/// <summary>
		/// A description of the entity that must be implemented by inheritors
		/// </summary>
		public abstract string EntityDescription { get; }
	
		public abstract DataTransferObject Clone();

		public override string ToString()
		{
			return EntityDescription;
		}
	}

    [Serializable]
    [SerializedWithKey(TypeCodes.Result)]
    public class ResultDto : DataTransferObject
    {
        [SerializedWithKey(101)]
        public int Status { get; set; }
        [SerializedWithKey(102, DefaultValue = true)]
        public bool IsCriticalFailure { get; set; }
        [SerializedWithKey(11)]
        public string Description { get; set; }
        [SerializedWithKey(12)]
        public string SummaryDescription { get; set; }

        public override string EntityDescription
        {
            get
            {
                // Status codes map as 0 Not Run, 1 Running, 2 Your Action Is Required, 3 Passed, 4
                // Failed. Any other value, such as 5, throws ArgumentException, and so does
                // ToString on that result.
                switch (Status)
                {
                    case 0:
                        return "Not Run";
                    case 1:
                        return "Running";
                    case 4:
                        return "Failed";
                    case 3:
                        return "Passed";
                    case 2:
                        return "Your Action Is Required";
                    default:
                        throw new ArgumentException(string.Format("Status {0} is invalid", Status));
                }
            }
        }

	    public override DataTransferObject Clone()
	    {
		    return new ResultDto
		           	{
                        Status = Status,
						IsCriticalFailure = IsCriticalFailure,
						Description = Description,
						SummaryDescription = SummaryDescription
		           	};
	    }
    }

	[Serializable]
	public abstract class RunDto : DataTransferObject
	{
		protected RunDto()
		{
			// Every run starts with a result of status 0, so its description reads Not Run, and
			// CloneRun finds a Result to clone unless a caller later assigns null.
			Result = new ResultDto { Status = 0 };
		}

		[SerializedWithKey(101)]
		public DateTime? StartUtcTime { get; set; } // NO_COV

		[SerializedWithKey(102)]
		public DateTime? CompleteUtcTime { get; set; } // NO_COV

		[SerializedWithKey(103)]
		public int SortOrder { get; set; } // NO_COV

		[SerializedWithKey(104)]
		public ResultDto Result { get; set; }  // NO_COV

		[SerializedWithKey(106)]
		public bool IsEnabled { get; set; } // NO_COV
		
		[SerializedWithKey(107)]
		public bool HasBreakpoint { get; set; }  // NO_COV

		/// <summary>
		/// Copies this run's state onto the new subclass instance passed in and returns it. Result
		/// is cloned into a new ResultDto, so changing the copy's result leaves the original
		/// untouched; the other values are copied directly.
		/// </summary>
		protected RunDto CloneRun(RunDto dto)
		{
			dto.Result = Result.Clone() as ResultDto;
			dto.SortOrder = SortOrder;
			dto.StartUtcTime = StartUtcTime;
			dto.CompleteUtcTime = CompleteUtcTime;
			dto.IsEnabled = IsEnabled;
			dto.HasBreakpoint = HasBreakpoint;
			return dto;
		}
	}

	#region system setup related events
	[Serializable]
	[SerializedWithKey(TypeCodes.StartAllProductsSetupRun)]
	public class StartAllProductsSetupRunDto : RunDto
	{
		public override string EntityDescription
		{
			get { return "Starting all products"; }
		}

		public override DataTransferObject Clone()
		{
			// Passing a new instance of its own type lets the shared base routine fill in the
			// state while the copy keeps the concrete type.
			return CloneRun(new StartAllProductsSetupRunDto());
		}
	}

	[Serializable]
	[SerializedWithKey(TypeCodes.StartAllServicesSetupRun)]
	public class StartAllServicesSetupRunDto : RunDto
	{
		public override string EntityDescription
		{
			get { return "Starting all services"; }
		}

		public override DataTransferObject Clone()
		{
			return CloneRun(new StartAllServicesSetupRunDto());
		}
	}

	[Serializable]
	[SerializedWithKey(TypeCodes.StopAllProductsSetupRun)]
	public class StopAllProductsSetupRunDto : RunDto
	{
		public override string EntityDescription
		{
			get { return "Stopping all products"; }
		}

		public override DataTransferObject Clone()
		{
			return CloneRun(new StopAllProductsSetupRunDto());
		}
	}

	[Serializable]
	[SerializedWithKey(TypeCodes.StopAllServicesSetupRun)]
	public class StopAllServicesSetupRunDto : RunDto
	{
		public override string EntityDescription
		{
			get { return "Stopping all services"; }
		}

		public override DataTransferObject Clone()
		{
			return CloneRun(new StopAllServicesSetupRunDto());
		}
	}
	#endregion
}
