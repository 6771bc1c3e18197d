/*
 * Changes how a point is shown when its type is "stadtmobil". The name gets a top margin and reads
 * as the type, a localized station label and the station address, while the place name is emptied
 * and hidden. Every other type keeps the base behaviour.
 */
using System;
using Xamarin.Forms;
using Com.Evletro.Companion.ViewModels.Point;
using Com.Evletro.Common.I18n;

namespace BravoVo.ViewModels
{
    public class RALSATOOdvViewModel : OdvViewModel
    {
        public Thickness NameTextMargin
        {
            get
            {
                // Odv.Type must be non-null here and in the other getters, since Equals is called
                // on it.
                if (Odv.Type.Equals("stadtmobil"))
                {
                    return new Thickness(0, 3, 4, 0);
                }
                return new Thickness(0, 0, 4, 0);
            }
        }

        public override String NameText
        {
            get
            {
                if (Odv.Type.Equals("stadtmobil"))
                {
                    return Odv.Type + " " + I18n.Get("ModeSharing_Station", null) + " - " + Odv.CoordInfoDetail.Station.Address;
                }

                return base.NameText;
            }
        }

        public override String PlaceNameText
        {
            get
            {
                if (Odv.Type.Equals("stadtmobil"))
                {
                    return string.Empty;
                }

                return base.PlaceNameText;
            }
        }

        public override bool OdvPlaceNameVisible
        {
            get
            {
                if (Odv.Type.Equals("stadtmobil"))
                {
                    return false;
                }

                return base.OdvPlaceNameVisible;
            }
        }
    }
}
