/*
 * Immutable outcome of a barcode request: a status, the code text and an error message, set only
 * through the constructor. ToString writes "(empty)" for a null or empty barcode and "(null)" for
 * a null or empty error message.
 */
using System;

namespace RenvaVia.Presenters
{
    public class BarcodeResult
    {
        public enum BarcodeStatus
        {
            Ok = 0, // normal
            Canceled = 1 // User canceled
        }

        public BarcodeResult(BarcodeStatus status, string barcode, string errorMessage)
        {
            Status = status;
            Barcode = barcode;
            ErrorMessage = errorMessage;
        }

        public BarcodeStatus Status { get; private set; }
        public string Barcode { get; private set; }
        public string ErrorMessage { get; private set; }

        public override string ToString()
        {
            return "BarcodeResult = " + Status + ", " + (String.IsNullOrEmpty(Barcode) ? "(empty)" : Barcode) + ", " +
                   (String.IsNullOrEmpty(ErrorMessage) ? "(null)" : ErrorMessage);
        }
    }
}
