/*
 * Builds the personal-area card for one favourite stop, given the favourite and its position
 * index. InitLayout first creates the departure and label wrappers through the overridden init
 * methods. It then stacks the stop name in row 0 and both wrappers in the same row-1 cell. Finally
 * it picks an initial content state. The index is built into automation ids, so each card's ids
 * are distinct by position. SetElementsInvisible hides everything below the name.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.AppConfigService;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.Efa.ViewModels.PersonalArea;
using Com.Evletro.Companion.Efa.Views.PersonalArea;
using Com.Evletro.Companion.Efa.Views.StaticResource;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATOPersonalAreaOdv : Com.Evletro.Companion.Efa.Views.PersonalArea.PersonalAreaOdv
    {
        public RALSATOPersonalAreaOdv(FavouriteOdv favouriteOdv,int index) : base(favouriteOdv, index)
        {
            
        }

        protected override void InitLayout()
        {
            // Both init calls must run before the Add calls below, which place the
            // _departureWrapper and _labelWrapper fields they assign.
            InitDepartureWrapper();
            InitLabelWrapper();
            _wrapperLayout = new Grid {
	            Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(16, 10, 16, 0),
	            BackgroundColor = Color.Transparent,
	            HorizontalOptions = LayoutOptions.FillAndExpand
            };
            _wrapperLayout.SetAutomationProperties("PersonalAreaOdv.View.OdvWrapper");
            
            _wrapperLayout.RowDefinitions.Add(new RowDefinition
                                           {Height = GridLength.Auto});
            _wrapperLayout.RowDefinitions.Add(new RowDefinition
                                           {Height = GridLength.Auto});
            _wrapperLayout.ColumnDefinitions.Add(new ColumnDefinition
                                              {Width = GridLength.Star});
            _wrapperLayout.Children.Add(GetOdvNameView(), 0, 0);
            // The departure wrapper and the label wrapper are both placed in column 0, row 1, so
            // they occupy the same cell.
            _wrapperLayout.Children.Add(_departureWrapper, 0, 1);
            _wrapperLayout.Children.Add(_labelWrapper, 0, 1);

            // An X coordinate equal to double.MinValue or double.MaxValue selects the Empty state;
            // any other value selects Loading.
            if (FavouriteOdv.CoordX == double.MinValue || FavouriteOdv.CoordX == double.MaxValue)
                SetContent(MentzOdvShowType.Empty);
            else
                SetContent(MentzOdvShowType.Loading);
        }

        protected override void InitLabelWrapper()
        {
            _labelWrapper = new Grid
                            {
                                Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(0, 0, 0, 0),
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            };
            // The index is built into the automation id. For index 2 this gives
            // "PersonalAreaOdv.2.View.LabelWrapper".
            _labelWrapper.SetAutomationProperties("PersonalAreaOdv." + _index +
                                                     ".View.LabelWrapper");


            // The info label starts hidden and wraps by word, so a long message takes several
            // lines instead of being cut off.
            _infoLabel = new Label
                         {
                             Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                             TextColor = (Color)Application.Current.Resources
                                             ["PersonalAreaSecondaryTextColor"],
                             IsVisible = false,
                             LineBreakMode = LineBreakMode.WordWrap
                         };
            _infoLabel.SetAutomationProperties("PersonalAreaOdv." + _index +
                                                  ".View.LabelWrapper.InfoLabel");

            // This label has empty text and zero opacity, so it draws nothing visible. It is added
            // before _infoLabel, which shares its cell.
            var secondLabel = new Label
                              {
                                  Text = "",
                                  Style = Application.Current.Resources["LabelSmallStyle"] as Style,
                                  Opacity = 0
                              };

            _labelWrapper.Children.Add(secondLabel);
            _labelWrapper.Children.Add(_infoLabel);
        }

        protected override void SetElementsInvisible()
        {
            // Hides both row-1 wrappers and the info label; the name label in row 0 stays visible.
            _labelWrapper.IsVisible = false;
            _departureWrapper.IsVisible = false;
            _infoLabel.IsVisible = false;
        }

        protected override void InitDepartureWrapper()
        {
            // The base method runs first because it must create _departureWrapper before its
            // margin can be set to zero here.
            base.InitDepartureWrapper();
            _departureWrapper.Margin = Com.Evletro.Common.Views.MentzThickness.Thickness(0, 0, 0, 0);
        }

        protected override Label GetOdvNameView()
        {
            // The label shows the favourite's own label text, bold in the primary colour, and tail
            // truncation cuts off a name too long for one line.
            var label = new Label
                        {
                            Text = FavouriteOdv.Label,
                            Style = Application.Current.Resources["LabelMediumStyle"] as Style,
                            TextColor = (Color)Application.Current.Resources
                                            ["PersonalAreaPrimaryTextColor"],
                            FontAttributes = FontAttributes.Bold,
                            LineBreakMode = LineBreakMode.TailTruncation
                        };
            label.SetAutomationProperties("PersonalAreaOdv." + _index +
                                                  ".Label.Name");
            return label;
        }
    }
}
