/*
 * Holds a parking fee record as four plain properties, each reading or writing its backing field
 * directly, with no checks or conversion.
 */
namespace RalriNix
{
	public class FreeParkingFee
	{
		private int id;

		/// <summary>
		/// A double, so the setter accepts any value, including negatives, NaN or fractions below a
		/// cent, and sums can carry binary rounding error.
		/// </summary>
		private double price;

		private int compId;

		/// <summary>
		/// A string, unlike the two integer identifiers, so it can hold non-numeric codes, and
		/// comparisons follow string rules.
		/// </summary>
		private string outletId;

		public int ID
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.id;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.id = value;
			}
		}

		public double Price
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.price;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.price = value;
			}
		}

		public int CompID
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.compId;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.compId = value;
			}
		}

		public string OutletId
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return this.outletId;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				this.outletId = value;
			}
		}

		/// <summary>
		/// Sets nothing, so a new object has ID 0, Price 0, CompID 0 and OutletId null until they
		/// are assigned.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FreeParkingFee()
		{
		}
	}
}
