// Stands in for the vendor framework library: the view model of a favourite connection.
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.ViewModels;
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

        public ImageSource OriginIconSource => IconOf(FavouriteConnection.Origin);
        public ImageSource DestinationIconSource => IconOf(FavouriteConnection.Destination);

        public virtual FormattedString OriginText => new FormattedString { Spans = { new Span { Text = FavouriteConnection.Origin?.FullName } } };
        public virtual FormattedString DestinationText => new FormattedString { Spans = { new Span { Text = FavouriteConnection.Destination?.FullName } } };
        public virtual FormattedString ViaText => IsViaVisible ? new FormattedString { Spans = { new Span { Text = FavouriteConnection.Vias[0].Point.FullName } } } : null;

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

        // A stop's mode icon; other points (addresses, stations) by their type, as in the stop search.
        private static ImageSource IconOf(Odv point) => ImageHelper.GetImageSource(point == null || point.Type == "stop" ? "mot_0" : "odv_" + point.Type);
    }
}
