/*
 * Formats the origin, destination and first via of a saved favourite connection as styled text.
 * Each getter builds a FormattedString from a point's Name and PlaceName. The name is set in
 * 14-point text, followed by a comma when a place name follows, then the place name in smaller
 * grey text. Either part is left out when it is null or empty.
 */
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.ViewModels;
using Com.Evletro.Companion.ViewModels.Trips;
using System;
using Xamarin.Forms;

namespace BravoVo.ViewModels
{
	public class RALSATOFavouriteConnectionViewModel : FavouriteConnectionViewModel
	{
		public RALSATOFavouriteConnectionViewModel (FavouriteConnection conn, ViewModelListener listener) : base(conn, listener)
		{
		}

		public override FormattedString OriginText
		{
			get
			{
				
				FormattedString boardPointNameFormattedString = new FormattedString();

				// Example: name Station and place Town give "Station, " at 14 points and "Town" at
				// 12 points. A name alone gives just "Station", and two empty values give a
				// FormattedString with no spans.
				String name = this.FavouriteConnection.Origin.Name;
				String placeName = this.FavouriteConnection.Origin.PlaceName;

				if (!string.IsNullOrEmpty(name))
				{
					if (!string.IsNullOrEmpty(placeName))
					{
						boardPointNameFormattedString.Spans.Add(new Span { Text = name + ", ", FontSize = 14 });
					}
					else
					{
						boardPointNameFormattedString.Spans.Add(new Span { Text = name, FontSize = 14 });
					}
				}

				if (!string.IsNullOrEmpty(placeName))
				{
					// The hex value is read as ARGB, so the leading ff makes the grey fully
					// opaque.
					boardPointNameFormattedString.Spans.Add(new Span { Text = placeName, FontSize = 12, ForegroundColor = Color.FromHex("#ff797979") });
				}

				return boardPointNameFormattedString;
			}
		}

		/// <summary>
		/// Uses the same layout as OriginText, applied to the destination point.
		/// </summary>
		public override FormattedString DestinationText
		{
			get
			{
				FormattedString boardPointNameFormattedString = new FormattedString();

				String name = this.FavouriteConnection.Destination.Name;
				String placeName = this.FavouriteConnection.Destination.PlaceName;

				if (!string.IsNullOrEmpty(name))
				{
					if (!string.IsNullOrEmpty(placeName))
					{
						boardPointNameFormattedString.Spans.Add(new Span { Text = name + ", ", FontSize = 14 });
					}
					else
					{
						boardPointNameFormattedString.Spans.Add(new Span { Text = name, FontSize = 14 });
					}
				}

				if (!string.IsNullOrEmpty(placeName))
				{
					boardPointNameFormattedString.Spans.Add(new Span { Text = placeName, FontSize = 12, ForegroundColor = Color.FromHex("#ff797979") });
				}

				return boardPointNameFormattedString;
			}
		}

		/// <summary>
		/// Shows only the first via, and only while IsViaVisible is true; otherwise it returns an
		/// empty string, which converts implicitly to a FormattedString. Reading Vias[0] depends on
		/// IsViaVisible being true only when at least one via exists.
		/// </summary>
		public override FormattedString ViaText
		{
			get
			{                             			    
			    if (this.IsViaVisible)
			    {			       
					FormattedString boardPointNameFormattedString = new FormattedString();

					String name = this.FavouriteConnection.Vias[0].Point.Name;
					String placeName = this.FavouriteConnection.Vias[0].Point.PlaceName;

					if (!string.IsNullOrEmpty(name))
					{
						if (!string.IsNullOrEmpty(placeName))
						{
							boardPointNameFormattedString.Spans.Add(new Span { Text = name + ", ", FontSize = 14 });
						}
						else
						{
							boardPointNameFormattedString.Spans.Add(new Span { Text = name, FontSize = 14 });
						}
					}

					if (!string.IsNullOrEmpty(placeName))
					{
						boardPointNameFormattedString.Spans.Add(new Span { Text = placeName, FontSize = 12, ForegroundColor = Color.FromHex("#ff797979") });
					}

					return boardPointNameFormattedString;
			    }
			    return "";         
			}
		}
	}
}
