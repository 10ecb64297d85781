/*
 * Keeps one observable collection of customers whose contents are replaced on each update by the
 * new list, ordered by descending CheckInId.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using AtgUX;

namespace TalvaTor
{
  public class CustomerList
  {
    private ObservableCollection<Customer> m_List;
    public ObservableCollection<Customer> Collection
    {
      get
      {
        return m_List;
      }
    }

    public void UpdateCustomers(IList<Customer> newCustomerList)
    {
      m_List.Clear();

      // Higher CheckInId comes first; customers with equal ids keep their input order.
      var sortedList = newCustomerList.OrderByDescending(c => c.CheckInId).ToList();
      foreach (var customer in sortedList)
      {
        m_List.Add(customer);
      }
    }

    public CustomerList()
    {
      m_List = new ObservableCollectionEx<Customer>();
    }
  }
}
