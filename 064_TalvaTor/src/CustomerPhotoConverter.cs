using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace TalvaTor
{
    /// <summary>
    /// This class simply converts the string URL for the customer photo to a bitmap image to
    /// allow the display of the image in a WPF image control.
    /// </summary>
    [ValueConversion(typeof(Customer), typeof(BitmapImage))]
    public class CustomerPhotoConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Returning itself lets XAML use the converter inline as a markup extension, without
        /// declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a Customer becomes null and gets the default image.
            Customer customer = value as Customer;
            return BuildBitmapImage(customer);
        }

        private BitmapImage BuildBitmapImage(Customer customer)
        {
            // note that I have to dynamically create the new bitmap image as I want to be able to fall
            // back to a default image when a customer doesn't have a custom one. I could have put some
            // DataTrigger stuff in the XAML image element to try and bind directly to the link, but when I 
            // tried I couldn't get anything to work so I'm forced to do it this way
            BitmapImage image = new BitmapImage();
            // UriSource must be set between BeginInit and EndInit, because BitmapImage ignores
            // changes made after initialization.
            image.BeginInit();
            if (customer == null || string.IsNullOrEmpty(customer.PhotoLink))
            {
                image.UriSource = new Uri("resources/noPhoto.jpg", UriKind.Relative);
            }
            else
            {
                // Only the Uri constructor is guarded here. A link that is not a well-formed
                // absolute URI falls back to the default image.
                try
                {
                    image.UriSource = new Uri(customer.PhotoLink, UriKind.Absolute);
                }
                catch (Exception)
                {
                    // if for whatever reason the image fails to load
                    // revert to the default image
                    image.UriSource = new Uri("resources/noPhoto.jpg", UriKind.Relative);
                }
            }
            image.EndInit();
            return image;
        }

        /// <summary>
        /// One-way converter, so binding back from the image throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
