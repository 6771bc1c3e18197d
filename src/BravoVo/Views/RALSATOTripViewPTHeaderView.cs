using Xamarin.Forms;
using Com.Evletro.Common.Views;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Helpers;
using Com.Evletro.Companion.Efa.Views.Trips;

namespace BravoVo.Views
{
	/// <summary>
	/// Date header row shown above each day's group of trips in the result list.
	/// </summary>
	public class RALSATOTripViewPTHeaderView : TripViewPTHeaderView
	{
		public RALSATOTripViewPTHeaderView()
		{
		}

		protected override void InitLayout()
		{
			Padding = new Thickness(0, 6, 0, 6);
			BackgroundColor = Color.Transparent;
		}

		protected override void InitContent()
		{
			Label label = new Label
			{
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Style = Application.Current.Resources["LabelSmallStyle"] as Style,
				Margin = MentzThickness.Thickness(10, 5, 5, 5),
			};

			// Binds to PTHeaderText on the bound item, so the binding context is expected to be an
			// RALSATOTripViewModel header row carrying PTHeaderDate.
			label.SetBinding(Label.TextProperty, "PTHeaderText", BindingMode.Default, null, null);

			Content = label;
		}
	}
}
