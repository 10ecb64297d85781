/*
 * Holds the data that describes one entry in a line of number-pad inputs: a caption label, a value
 * label, a pad type and a flag saying whether that type applies. It also defines the event data
 * that carries the digit pressed on the number pad.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RalreTia.Controls
{
	/// <summary>
	/// Represents an entry in a line of input controls.
	/// </summary>
	[ComVisible(false)]
	public class InputLineItem
	{
		#region Fields

		private Label _label;
		private Label _value;
		private NumberPadOptions.NumberPadTypes _inputType;
		private bool _useInputType;

		#endregion

		#region Public Properties

		public Label Label {
			get => _label;
			set => _label = value;
		}

		public Label Value {
			get => _value;
			set => _value = value;
		}

		public NumberPadOptions.NumberPadTypes InputType {
			get => _inputType;
			set => _inputType = value;
		}

		public bool UseInputType {
			get => _useInputType;
			set => _useInputType = value;
		}

		#endregion

		#region Overriden Members

		/// <summary>
		/// Prints the names of both labels in braces, e.g. "{lblName: lblAmount}", and "null" for a
		/// missing label.
		/// </summary>
		public override string ToString() =>
			$"{{{((Label == null) ? "null" : Label.Name)}: {((Value == null) ? "null" : Value.Name)}}}";

		#endregion
	}

	/// <summary>
	/// Event data for clicked number on the NumberPad user control.
	/// </summary>
	[ComVisible(false)]
	public class NumberButtonClickedEventArgs : EventArgs
	{
		private int _number;

		#region C-tor

		public NumberButtonClickedEventArgs(int number)
		{
			this.Number = number;
		}

		#endregion

		#region Public properties

		public int Number {
			get => _number;
			// The setter is private and only the constructor calls it, so the number cannot change
			// after the event data is created.
			private set => _number = value;
		}

		#endregion
	}
}
