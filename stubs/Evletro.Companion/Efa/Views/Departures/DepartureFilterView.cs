// Stands in for the vendor framework library: the departure filter button and its filter item.
using System;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Common.ViewModels;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Departures
{
    /// <summary>
    /// The filter button on the departure page; its binding context is a DepartureFilterItem with
    /// a FilterImageSource. A shown mode is drawn opaque, a hidden one faded.
    /// </summary>
    public class DepartureFilterView : ContentView
    {
        public DepartureFilterView()
        {
            InitContent();
            this.SetBinding(OpacityProperty, nameof(DepartureFilterItem.Opacity));
        }

        /// <summary>The app builds the button.</summary>
        protected virtual void InitContent() { }
    }

    /// <summary>One mode of transport among the departures, shown or hidden by its filter.</summary>
    public class DepartureFilterItem : ViewModel
    {
        private bool _isActive = true;

        public DepartureFilterItem(int motTypeOrCode)
        {
            MotTypeOrCode = motTypeOrCode;
        }

        public int MotTypeOrCode { get; }

        public ImageSource FilterImageSource => ImageHelper.GetLineImageSource(null, null, MotTypeOrCode);

        /// <summary>Whether the mode's departures are shown.</summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                _isActive = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(Opacity));
            }
        }

        public double Opacity => IsActive ? 1 : 0.3;
    }
}
