// Stands in for the vendor framework library: the view model of a favourite connection.
using System.Windows.Input;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.ViewModels;
using Com.Evletro.Companion.ViewModels.Point;
using Xamarin.Forms;

namespace Com.Evletro.Companion.ViewModels.Trips
{
    public class FavouriteConnectionViewModel : ViewModel
    {
        protected readonly ViewModelListener _listener;

        public FavouriteConnectionViewModel(FavouriteConnection conn, ViewModelListener listener)
        {
            FavouriteConnection = conn;
            _listener = listener;
        }

        public FavouriteConnection FavouriteConnection { get; }

        public bool IsViaVisible => FavouriteConnection.Vias != null && FavouriteConnection.Vias.Count > 0;

        public string LabelText => null;
        public bool IsLabelTextVisible => !string.IsNullOrEmpty(LabelText);

        public ImageSource OriginIconSource => OdvViewModel.IconOf(FavouriteConnection.Origin);
        public ImageSource DestinationIconSource => OdvViewModel.IconOf(FavouriteConnection.Destination);

        // The app's view model words the points.
        public virtual FormattedString OriginText => null;
        public virtual FormattedString DestinationText => null;
        public virtual FormattedString ViaText => null;

        public bool IsFavourite => ProfileManager.Instance.FavouriteConnections.Contains(FavouriteConnection);
        public bool IsFavouriteIconVisible => true;
        public ImageSource FavouriteIconSource => ImageHelper.GetImageSource(IsFavourite ? "favourite" : "favourite_off");

        /// <summary>Removes the connection from the favourites, or adds it back at the end.</summary>
        public ICommand FavouriteClickCommand => new Command(() =>
        {
            if (!ProfileManager.Instance.FavouriteConnections.Remove(FavouriteConnection))
                ProfileManager.Instance.FavouriteConnections.Add(FavouriteConnection);
            ProfileManager.Instance.Save();
            OnPropertyChanged(nameof(FavouriteIconSource));
        });
    }
}
