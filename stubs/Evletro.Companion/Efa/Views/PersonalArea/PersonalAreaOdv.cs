// Stands in for the vendor framework library: the personal area card for a favourite stop.
using System;
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Efa.Views.Departures;
using Com.Evletro.Companion.ViewModels.Departures;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.PersonalArea
{
    /// <summary>
    /// The stop's name over its next departures or an info text. InitLayout builds _wrapperLayout
    /// (the card's content) and picks the first state; LoadDepartures then fills a loading card from the journey server.
    /// </summary>
    public class PersonalAreaOdv : ContentView
    {
        /// <summary>How many departures a card shows.</summary>
        protected const int DepartureCount = 3;

        protected int _index;
        protected Grid _wrapperLayout;
        protected Grid _labelWrapper;
        protected StackLayout _departureWrapper;
        protected Label _infoLabel;

        public FavouriteOdv FavouriteOdv { get; }

        // The state SetContent last showed.
        private MentzOdvShowType _showType;

        public PersonalAreaOdv(FavouriteOdv favouriteOdv, int index)
        {
            FavouriteOdv = favouriteOdv;
            _index = index;
            InitLayout();
            Content = _wrapperLayout;
        }

        /// <summary>
        /// The app builds _wrapperLayout (with InitDepartureWrapper, InitLabelWrapper and GetOdvNameView) and picks the
        /// first state: Empty for a stop without a position, else Loading.
        /// </summary>
        protected virtual void InitLayout() { }

        protected virtual void InitLabelWrapper() { }

        protected virtual void InitDepartureWrapper()
        {
            _departureWrapper = new StackLayout { Spacing = 0 };
        }

        protected virtual void SetElementsInvisible() { }

        protected virtual Label GetOdvNameView() => null;

        /// <summary>
        /// Empty shows the info label with the "no departures available" text, Info the info label
        /// with its text, Loading keeps the label line free, Departures shows the departures.
        /// </summary>
        protected void SetContent(MentzOdvShowType showType)
        {
            _showType = showType;
            SetElementsInvisible();
            switch (showType)
            {
                case MentzOdvShowType.Departures:
                    _departureWrapper.IsVisible = true;
                    break;
                case MentzOdvShowType.Loading:
                    _labelWrapper.IsVisible = true;
                    break;
                default:
                    if (showType == MentzOdvShowType.Empty)
                        _infoLabel.Text = Common.I18n.I18n.Get("PersonalArea_Odv_Empty");
                    _labelWrapper.IsVisible = true;
                    _infoLabel.IsVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Loads the stop's next departures from now on, unless the card shows the empty state: the
        /// departures as the app's departure entries, or the info text when there are none.
        /// </summary>
        public void LoadDepartures()
        {
            if (_showType == MentzOdvShowType.Empty)
                return;
            SetContent(MentzOdvShowType.Loading);
            List<Departure> departures = JourneyServer.Instance.GetDepartures(FavouriteOdv.Point, DateTime.Now, DepartureCount);
            if (departures.Count == 0)
            {
                _infoLabel.Text = Common.I18n.I18n.Get("PersonalArea_Odv_NoDepartures");
                SetContent(MentzOdvShowType.Info);
                return;
            }
            _departureWrapper.Children.Clear();
            foreach (Departure departure in departures)
            {
                var view = InstanceResolver.Create<DepartureView>();
                view.BindingContext = DepartureViewModel.CreateInstance(DepartureViewType.Normal, departure);
                _departureWrapper.Children.Add(view);
            }
            SetContent(MentzOdvShowType.Departures);
        }
    }
}
