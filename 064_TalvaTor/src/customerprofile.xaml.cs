/*
 * Shows one customer's profile. The customer is held as the control's DataContext, the markup
 * bindings read from it, and the button handlers either change the customer directly or hand it to
 * an ICustomerProfileController. SetCustomer must run before the usual-order buttons mean
 * anything, because it alone sets whether they are enabled. SetController must run before the
 * cancel, ok, reset and unassign actions do anything. Three one-way converters turn a customer
 * into a usual-order name, an employee icon or an employee prefix, and each can be used inline in
 * XAML because it returns itself as its markup extension.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Data;
using System;
using System.Windows.Media.Imaging;

namespace TalvaTor
{
    /// <summary>
    /// Interaction logic for CustomerProfile.xaml
    /// </summary>
    public partial class CustomerProfile : UserControl
    {
        /// <summary>
        /// Null until SetController is called; until then the cancel, ok, reset and unassign
        /// handlers do nothing.
        /// </summary>
        private ICustomerProfileController controller;

        /// <summary>
        /// Reads back whatever SetCustomer stored; the cast lets null through, so a cleared profile
        /// gives null here.
        /// </summary>
        private Customer Customer
        {
            get { return (Customer)DataContext; }
        }

        public CustomerProfile()
        {
            InitializeComponent();
        }

        public void SetCustomer(Customer customer)
        {
            DataContext = customer;
            // Each usual-order button is enabled only when the customer has at least one usual
            // order in that mode, and a null customer or null list disables both. Example: one TA
            // order and no DI order enables only the take-away button.
            usualOrderDineInButton.IsEnabled = Customer != null && Customer.UsualOrders != null &&
                                               Customer.UsualOrders.Where(c => c.Mode == OrderMode.DI).FirstOrDefault() != null;
            usualOrderTakeAwayButton.IsEnabled = Customer != null && Customer.UsualOrders != null &&
                                               Customer.UsualOrders.Where(c => c.Mode == OrderMode.TA).FirstOrDefault() != null;
        }

        public void SetController(ICustomerProfileController controller)
        {
            this.controller = controller;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void plusButton_Click(object sender, RoutedEventArgs e)
        {
            // Without a customer the free-drink buttons do nothing.
            if (Customer == null)
            {
                return;
            }
            Customer.AcquireFreeDrink();
        }

        private void minusButton_Click(object sender, RoutedEventArgs e)
        {
            if (Customer == null)
            {
                return;
            }
            Customer.ReleaseFreeDrink();
        }

        private void applyUsualOrder(OrderMode mode)
        {
            // Takes the first usual order in the requested mode even if several exist. SetCustomer
            // enables the buttons that call this only when such an order exists.
            ItemOrder selectedOrder = Customer.UsualOrders.Where(value => value.Mode == mode).FirstOrDefault();
            if (selectedOrder != null)
            {
                controller.ApplyUsualOrder(Customer, selectedOrder);
            }
        }

        private void usualOrderTakeAwayButton_Click(object sender, RoutedEventArgs e)
        {
            applyUsualOrder(OrderMode.TA);
        }

        private void usualOrderDineInButton_Click(object sender, RoutedEventArgs e)
        {
            applyUsualOrder(OrderMode.DI);
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (controller != null)
            {
                controller.OnCloseCustomerProfile();
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            if (controller != null)
            {
                controller.ApplyDiscount(Customer);
            }
        }

        private void resetButton_Click(object sender, RoutedEventArgs e)
        {
            if (controller != null)
            {
                controller.ResetDiscounts(Customer);
            }
        }

        private void unassignButton_Click(object sender, RoutedEventArgs e)
        {
            if (controller != null)
            {
                controller.UnassignCustomer(Customer);
            }
        }
    }

    /// <summary>
    /// Shows the name of the customer's first usual order, whatever its mode; a null customer, a
    /// null list or an empty list all give an empty string.
    /// </summary>
    [ValueConversion(typeof(Customer), typeof(string))]
    public class UsualOrderConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Returning itself lets the markup use this class directly as a converter without
        /// declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(
             object value,
             Type targetType,
             object parameter,
             System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }
            Customer c = (Customer)value;
            if (c.UsualOrders != null)
            {
                ItemOrder o = c.UsualOrders.FirstOrDefault();
                if (o == null)
                {
                    return string.Empty;
                }
                return o.ReadableName;
            }
            return string.Empty;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The binding is one-way, so any write-back throws.
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Picks one of two relative image paths by employee status, so a picture is produced for
    /// non-employees too.
    /// </summary>
    [ValueConversion(typeof(Customer), typeof(BitmapImage))]
    public class EmployeeStatusConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // UriSource has to be set between BeginInit and EndInit, and the settings take effect
            // when EndInit runs.
            BitmapImage bi = new BitmapImage();

            bi.BeginInit();

            Customer c = value as Customer;
            // Anything other than a customer whose IsEmployee is true takes the else branch,
            // including null or a value of another type.
            if(c != null && c.IsEmployee == true)
            {
                bi.UriSource = new Uri("resources/user-24.png", UriKind.Relative);
            }
            else
            {
                bi.UriSource = new Uri("resources/empty.jpg", UriKind.Relative);
            }

            

            bi.EndInit();
            return bi;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// Gives the prefix "E:" for employees and an empty string otherwise, using the same test as
    /// EmployeeStatusConverter.
    /// </summary>
    [ValueConversion(typeof(Customer), typeof(string))]
    public class EmployeeToStringStatusConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Customer c = value as Customer;
            if (c != null && c.IsEmployee == true)
            {
                return "E:";
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
