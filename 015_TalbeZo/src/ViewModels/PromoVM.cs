/*
 * Shows a promotion applied to a check as one red row of id, identifier and amount; the other
 * three rows are always collapsed and empty.
 */
using AtgConnect;
using AtgUX;
using System.Windows;

namespace TalbeZo.ViewModels {
  class PromoVM : TreeViewItem<PromoVM, CheckVM, ITreeViewItem>, IEntryVM {
    private CheckPromotion _promo;

    public PromoVM(CheckVM parent, CheckPromotion promo)
      : base(parent, false) {

        _promo = promo;
    }

    #region  IEntryVM Members

    public int Id {
      get { return (int)_promo.Id; }
    }

    public Visibility Line1Visibility {
      get { return Visibility.Visible; }
    }

    public string Line1 {
      // Amount uses currency format in the current culture; e.g. Id 2, ident Lunch and amount 3
      // give "2 Promo: Lunch Amount: $3.00" under en-US.
      get { return string.Format("{0} Promo: {1} Amount: {2:C}", Id, _promo.Ident, _promo.Amount); }
    }

    public Visibility Line2Visibility {
      get { return Visibility.Collapsed; }
    }

    public string Line2 {
      get { return null; }
    }

    public Visibility Line3Visibility {
      get { return Visibility.Collapsed; }
    }

    public string Line3 {
      get { return null; }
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

    public CheckPromotion Promo {
      get { return _promo; }
    }
  }
}
