using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.ComponentModel;

namespace TalvaTor
{
  public class Customer : IEquatable<Customer>, INotifyPropertyChanged
  {
    private List<ItemOrder> m_Orders;

    public Customer()
    {
      m_Orders   = new List<ItemOrder>();
      Name       = String.Empty;
      Surname    = String.Empty;
      PhotoLink  = String.Empty;
    }

    [JsonProperty(PropertyName = "customer_id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName = "checkIn_id")]
    public int CheckInId { get; set; }

    [JsonProperty(PropertyName = "name_first")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "name_second")]
    public string Surname { get; set; }

    [JsonProperty(PropertyName = "photo")]
    public string PhotoLink { get; set; }

    [JsonProperty(PropertyName = "usual_order")]
    public ItemOrder[] UsualOrders { get; set; }

    [JsonProperty(PropertyName = "account_balance")]
    public decimal AccountBalance;

    [JsonProperty(PropertyName = "mobile_payments_enabled")]
    public bool MobilePaymentsEnabled;

    [JsonProperty(PropertyName = "free_drink_entitlement")]
    public int HotDrinksBalance { get; set; }

    [JsonProperty(PropertyName = "number_stamps")]
    public int StampsCount { get; set; }

    [JsonProperty(PropertyName = "employee_flag")]
    public bool IsEmployee { get; set; }

    [JsonProperty(PropertyName = "special_status_flag")]
    public string SpecialStatus { get; set; }

    [JsonProperty(PropertyName = "notes")]
    public string Notes { get; set; }

    /// <summary>
    /// Will erase any data regarding this particular customer
    /// accumulated from the time of the last check out
    /// </summary>
    public void ResetSessionData()
    {
      // Unlike ResetDiscount, this also clears the chosen usual order.
      CurrentUsualOrder = null;
      DrinksRedeemed    = 0;
      FreeDrinksCount   = 0;
    }

    /// <summary>
    /// Returns formatted customer name
    /// consisting of first name and first letter of
    /// the last name, if applicable
    /// </summary>
    [JsonIgnore]
    public string ShortName
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        sb.Append(Name);

        if (!String.IsNullOrEmpty(Surname))
        {
          sb.Append(' ');
          // Only the initial of the surname is used; "Ann" and "Smith" gives "Ann S".
          sb.Append(Surname[0]);
        }

        return sb.ToString();
      }
    }

    [JsonIgnore]
    public ItemOrder CurrentUsualOrder { get; set; }

    [JsonIgnore]
    public string[] ReadableNameSplit
    {
      get
      {
        if (CurrentUsualOrder != null)
        {
          return CurrentUsualOrder.ReadableNameSplit;
        }

        // With no current order, callers still get three empty parts to index.
        return new[] { string.Empty, string.Empty, string.Empty };
      }
    }
    
    [JsonIgnore]
    public int RemainingHotDrinksBalance 
    { 
      get
      {
        // Entitlement minus drinks held this visit and drinks already redeemed; for example, an
        // entitlement of 5 with 2 held and 1 redeemed leaves 2.
        return HotDrinksBalance - FreeDrinksCount - DrinksRedeemed;
      }
    }
    
    [JsonIgnore]
    public int DrinksRedeemed { get; set; }

    int        m_FreeDrinksCount;
    [JsonIgnore]
    public int FreeDrinksCount 
    {
      get
      {
          return m_FreeDrinksCount;
      }
      set
      {
          m_FreeDrinksCount = value;
          // Only this property raises PropertyChanged. DrinksRedeemed and
          // RemainingHotDrinksBalance raise nothing when they change.
          if (PropertyChanged != null)
              PropertyChanged(this, new PropertyChangedEventArgs("FreeDrinksCount"));
      }
    }

    /// <summary>
    /// Acquire one drink from the remaining free hot drink balance
    /// </summary>
    public void AcquireFreeDrink()
    {
      // A drink is held only while some remain, so this method never takes the remaining balance
      // below zero.
      if (RemainingHotDrinksBalance > 0)
      {
        FreeDrinksCount += 1;
      }
    }

    /// <summary>
    /// Release one drink so it becomes available
    /// for discount application
    /// </summary>
    public void ReleaseFreeDrink()
    {
      // Never lets the held count go below zero.
      if (FreeDrinksCount > 0)
      {
        FreeDrinksCount -= 1;
      }
    }

    /// <summary>
    /// Apply discount for a certain number of drinks
    /// </summary>
    public void ApplyDiscount( int drinksCount )
    {
        // Moves drinks from held to redeemed, so the remaining balance stays the same; for
        // example, 2 held plus applying 2 gives 0 held and 2 redeemed.
        FreeDrinksCount -= drinksCount;
        DrinksRedeemed += drinksCount;
    }

    /// <summary>
    /// Reset discount back to zero
    /// </summary>
    public void ResetDiscount()
    {
      DrinksRedeemed  = 0;
      FreeDrinksCount = 0;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Allows to output some information about the customer in text form
    /// Mostly for debugging purposes
    /// </summary>
    public override string ToString()
    {
      return new StringBuilder(Name).Append(' ').Append(Surname).ToString();
    }

    public bool Equals(Customer other)
    {
      // Only the id and the three balances are compared. Names, photo, orders and the visit
      // counters are ignored, so two fetches of a customer with unchanged balances compare equal.
      return Id                == other.Id                &&
             AccountBalance    == other.AccountBalance    &&
             StampsCount       == other.StampsCount       &&
             HotDrinksBalance  == other.HotDrinksBalance;
    }

    public string GetFullName()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append(Name).Append(' ').Append(Surname);

      return sb.ToString();
    }
  }
}
