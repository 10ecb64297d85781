using System.ComponentModel;

namespace PayPalSetup.ViewModels
{
    /// <summary>
    /// Model of ChooseLogoPage: the JPEG file picked as the store logo.
    /// </summary>
    public class ChooseLogoPageModel : INotifyPropertyChanged
    {
        private string _imageFileName;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ImageFileName
        {
            get { return _imageFileName; }
            set
            {
                _imageFileName = value;
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("ImageFileName"));
            }
        }
    }
}
