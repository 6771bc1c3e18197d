// Stands in for the vendor framework library: the view model of a point (stop, address, station) in a list.
using System.Linq;
using System.Windows.Input;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.ViewModels;
using Xamarin.Forms;

namespace Com.Evletro.Companion.ViewModels.Point
{
    public class OdvViewModel : ViewModel
    {
        /// <summary>The app's view model of the point, found by the resolver.</summary>
        public static OdvViewModel CreateInstance(Odv odv)
        {
            OdvViewModel viewModel = InstanceResolver.Create<OdvViewModel>();
            viewModel.Odv = odv;
            return viewModel;
        }

        public Odv Odv { get; set; }
        public bool ShowHorizontalSeparator { get; set; } = true;

        public virtual string NameText => Odv?.Name;
        public virtual string PlaceNameText => Odv?.PlaceName;
        public virtual bool OdvPlaceNameVisible => !string.IsNullOrEmpty(PlaceNameText);

        public ImageSource IconSource => IconOf(Odv);

        /// <summary>A stop's mode icon; other points (addresses, stations) by their type.</summary>
        public static ImageSource IconOf(Odv point) => ImageHelper.GetImageSource(point?.Type == "stop" ? "mot_0" : "odv_" + point?.Type);

        public string DistanceFromCurrentPositionText => "";

        public bool IsFavourite => ProfileManager.Instance.FavouriteOdvs.Any(f => f.Point?.Id == Odv?.Id);

        public ImageSource FavouriteIconSource => ImageHelper.GetImageSource(IsFavourite ? "favourite" : "favourite_off");

        /// <summary>Adds the point to the favourite stops, or removes it.</summary>
        public ICommand FavouriteClickCommand => new Command(() =>
        {
            FavouriteOdv existing = ProfileManager.Instance.FavouriteOdvs.FirstOrDefault(f => f.Point?.Id == Odv?.Id);
            if (existing != null)
                ProfileManager.Instance.FavouriteOdvs.Remove(existing);
            else
                ProfileManager.Instance.FavouriteOdvs.Add(new FavouriteOdv { Point = Odv });
            ProfileManager.Instance.Save();
            OnPropertyChanged(nameof(FavouriteIconSource));
        });
    }
}
