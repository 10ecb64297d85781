using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelteBex;
using RECT = AlviNor.AlohaActivityHandler.RECT;

namespace RenvaVia.Presenters.BRARETEC
{
	/// <summary>
	/// Interaction logic for BRARETECVoucherInput.xaml
	/// </summary>
	public partial class BRARETECVoucherInput : Window
	{
		/// <summary>
		/// Completion callback: the voucher text, true for OK or a scan and false for cancel, and
		/// an error message that is empty on success.
		/// </summary>
		public delegate void DialogDoneDelegate(string voucher, bool voucherEntered, string errorMessage);

		/// <summary>
		/// Starts with an empty handler, so raising the event never needs a null check, even with
		/// no subscriber.
		/// </summary>
		public event DialogDoneDelegate DialogDoneEvent = (param0, param1, param2) => { };

		public string Voucher { get; private set; }

		public bool VoucherEntered { get; private set; }

		public string ErrorMessage { get; private set; }

		private readonly ILogWriter _debout;

		private readonly RECT _alohaRect;

		/// <summary>
		/// Text from every input event is appended here, so a scanner's rapid keystrokes can be
		/// recognised as one barcode.
		/// </summary>
		private string _possibleBarcode = string.Empty;

		public BRARETECVoucherInput(ILogWriter debout, RECT alohaRect)
		{
			_debout = debout.ProvidePrefixWriter("BRARETECVoucherInput");
			_debout.WriteFunctionStart("BRARETECVoucherInput(ctor)");
			InitializeComponent();
			WindowStyle = WindowStyle.None;
			LabelCardValue.Content = "";
			Topmost = true;
			_alohaRect = alohaRect;
			// Position and size come from the till rectangle once the window has loaded, replacing
			// the 800 by 600 given in the XAML.
			Loaded += new RoutedEventHandler(DialogLoaded);

			// subscribe to TextCompositionManager.TextInput to detect scanned bar codes.
			TextCompositionManager.AddTextInputHandler(this, OnTextComposition);
			_debout.WriteFunctionEnd("BRARETECVoucherInput(ctor)");
		}

		/// <summary>
		/// Perform the desired function for input from a keyboard device.  Detects the occurrence of a bar code
		/// </summary>
		/// <param name="sender">Source of the handler</param>
		/// <param name="e">TextCompositionEventArgs specific to the device</param>
		private void OnTextComposition(object sender, TextCompositionEventArgs e)
		{
			_debout.WriteFunctionStart(5, "Key", e.Text);
			_possibleBarcode += e.Text; // Mostly this is one character, but if user enters quickly, many characters come in in one call

			// String will contain a barcode. Just get the wanted part.
			for (int start = 0; start < _possibleBarcode.Length; start++)
			{
				string candidate = _possibleBarcode.Substring(start);
				if (!BarcodeHelper.IsBarcode(candidate))
				{
					continue;
				}
				// Only the code part returned by BarcodeHelper becomes the voucher, replacing any
				// digits already typed on the keypad.
				Voucher = BarcodeHelper.GetCode(candidate);
				_possibleBarcode = string.Empty;
				_debout.Write("Received bar code " + VoucherEntered);
				CloseDialogWithSucess();
				break;
			}
			// do nothing more - MainGrid will receive the input event
			_debout.WriteFunctionEnd(5, "Key");
		}

		/// <summary>
		/// When dialog is loaded set the size
		/// </summary>
		private void DialogLoaded(object sender, RoutedEventArgs e)
		{
			_debout.WriteFunctionStart("DialogLoaded", e);
			Scale(_alohaRect);
			UpdateLayout();
			_debout.WriteFunctionEnd("DialogLoaded");
		}

		/// <summary>
		/// Scale window to the Aloha window
		/// </summary>
		/// <param name="alohaRect"></param>
		private void Scale(RECT alohaRect)
		{
			_debout.WriteFunctionStart("Scale", alohaRect);
			Height = alohaRect.Height;
			Width = alohaRect.Width;
			Left = alohaRect.Left;
			Top = alohaRect.Top;
			_debout.WriteFunctionEnd("Scale");
		}

		/// <summary>
		/// Clear Voucher
		/// </summary>
		private void OnClear(object sender, RoutedEventArgs e)
		{
			Voucher = string.Empty;
			_possibleBarcode = string.Empty;
			LabelCardValue.Content = Voucher;
		}

		/// <summary>
		/// Cancel entering Voucher
		/// </summary>
		private void OnCancel(object sender, RoutedEventArgs e)
		{
			_debout.WriteFunctionStart("OnCancel");
			try
			{
				Voucher = string.Empty;
				LabelCardValue.Content = Voucher;
				VoucherEntered = false;
				ErrorMessage = "User cancelled the dialog";
				// The window closes before the listener is told, because the listener in
				// RenvaViaLocalPresenter shuts this thread's dispatcher down.
				Close();
				_debout.Write(ErrorMessage);
				DialogDoneEvent(Voucher, VoucherEntered, ErrorMessage);
			}
			catch (Exception ex)
			{
				_debout.WriteException("OnCancel", ex);
			}
			_debout.WriteFunctionEnd("OnCancel");
		}

		/// <summary>
		/// Handle button press
		/// </summary>
		private void OnButton(object sender, RoutedEventArgs e)
		{
			Button button = (Button)sender;
			// Only the ten digit button names append; any other sender is ignored.
			switch (button.Name)
			{
				case "Zero":
				case "One":
				case "Two":
				case "Three":
				case "Four":
				case "Five":
				case "Six":
				case "Seven":
				case "Eight":
				case "Nine":
					// Appends the button caption; Voucher starts as null and string concatenation
					// treats null as empty, so null + "4" gives "4".
					Voucher += button.Content;
					LabelCardValue.Content = Voucher;
					break;
			}
		}

		/// <summary>
		/// OK: Entering Voucher done successfully
		/// </summary>
		private void OnOk(object sender, MouseButtonEventArgs e)
		{
			_debout.WriteFunctionStart("OnOk");
			try
			{
				CloseDialogWithSucess();
			}
			catch (Exception ex)
			{
				_debout.WriteException("OnOk", ex);
			}
			_debout.WriteFunctionEnd("OnOk");
		}

		/// <summary>
		/// Close form and tell calling dialog that entering data was successful
		/// </summary>
		private void CloseDialogWithSucess()
		{
			_debout.WriteFunctionStart("CloseDialogWithSucess");
			try
			{
				// Raised with whatever Voucher holds, which is null or empty if OK is pressed
				// before any digit.
				VoucherEntered = true;
				ErrorMessage = string.Empty;
				Close();
				_debout.Write("Voucher number " + Voucher);
				DialogDoneEvent(Voucher, VoucherEntered, ErrorMessage);
			}
			catch (Exception ex)
			{
				_debout.WriteException("CloseDialogWithSucess", ex);
			}
			_debout.WriteFunctionEnd("CloseDialogWithSucess");
		}
	}
}
