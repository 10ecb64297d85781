/*
 * Shows a payment on a check as up to three red rows: card details, amount with tip, and any
 * surcharge.
 */
using AtgConnect;
using AtgUX;
using System.Windows;

namespace TalbeZo.ViewModels {
  class PaymentVM : TreeViewItem<PaymentVM, CheckVM, ITreeViewItem>, IEntryVM {
    private Payment _payment;

    public PaymentVM(CheckVM parent, Payment payment)
      : base(parent, false) {

        _payment = payment;
    }

    #region  IEntryVM Members

    public int Id {
      get { return (int)_payment.Id; }
    }

    public Visibility Line1Visibility {
      // The card row, with ident and expiry, is shown only when the payment's tender is a credit
      // card.
      get { return _payment.Tender.CreditCard ? Visibility.Visible : Visibility.Collapsed; }
    }

    public string Line1 {
      get { return string.Format("{0} {1}, {2}", Id, _payment.Ident, _payment.Exp); }
    }

    public Visibility Line2Visibility {
      get { return Visibility.Visible; }
    }

    public string Line2 {
      get { return string.Format("{0} Amount: {1:C}, Tip:{2:C}", Id, _payment.Amount, _payment.Tip); }
    }

    public Visibility Line3Visibility {
      get { return HasSurcharge() ? Visibility.Visible : Visibility.Collapsed; }
    }

    public string Line3 {
      // The surcharge row appears only for a surcharge above zero, and only then is the tender's
      // surcharge name read; e.g. payment 4 with surcharge 1.5 named Fee gives "4 Fee: $1.50"
      // under en-US.
      get { return HasSurcharge() ? string.Format("{0} {1}: {2:C}", Id, _payment.Tender.Surcharge.Name, _payment.Surcharge) : null; }
    }

    public Visibility Line4Visibility {
      get { return Visibility.Collapsed; }
    }

    public string Line4 {
      get { return null; }
    }

    public string EntryColor {
      get { return "Red"; }
    }

    #endregion

    public Payment Payment {
      get { return _payment; }
    }

    private bool HasSurcharge() {
      return _payment.Surcharge > 0.0;
    }
  }
}
