/*
 * Specializes the trip view model for the trip detail overview: it never shows the hint layout and
 * takes its ticket info layout from the configured ticketing customizer.
 */
using Com.Evletro.Common.Efa.Basic;
using Com.Evletro.Common.I18n;
using Com.Evletro.Common.Util;
using Com.Evletro.Common.Util.Ticket;
using Com.Evletro.Common.Util.Ticket.HanoverE2010;
using Com.Evletro.Common.ViewModels;
using Com.Evletro.Common.Views;
using Com.Evletro.Companion.Efa.Util;
using Com.Evletro.Companion.Efa.Views.Trips;
using Com.Evletro.Companion.ViewModels.Trips;
using BravoVo.Views;
using Xamarin.Forms;

namespace BravoVo.ViewModels
{
	class RALSATOTripDetailOverviewViewModel : RALSATOTripViewModel
	{

		public RALSATOTripDetailOverviewViewModel(Trip trip, ViewModelListener listener) : base(trip, listener)
		{
		}

		public override bool IsHintLayoutVisible
		{
			get
			{
				return false;
			}
		}

		public override Layout<View> TicketInfoLayout
		{
			get
			{             
                // Hands the wrapped trip and this view model's ticket button command to the
                // customizer, and returns its layout unchanged.
                return AppConfig.Instance.Ticketing_Customizer.GetTicketInfoForTripDetailOverview(base.Trip, this.TicketButtonClickedCommand);	    	    
			}
		}
	}
}
