/*
 * Sets a disruption date/time filter's colors: the normal color comes from the PrimaryColor
 * application resource, and no underline color is supplied.
 */
using System;
using Com.Evletro.Common.Extensions;
using Com.Evletro.Common.Util.Logger;
using Com.Evletro.Common.Views.Interfaces;
using Com.Evletro.Companion.Efa.Views.Disruption;
using Xamarin.Forms;

namespace BravoVo.Views
{
    public class RALSATODisruptionDateTimeFilter : DisruptionDateTimeFilter
    {
        public RALSATODisruptionDateTimeFilter(String name, double minValidFrom, double maxValidFrom, Boolean isActive) : base(name, minValidFrom, maxValidFrom, isActive)
        {
        }

        protected override Color NormalColor
        {
            get
            {
                // The resource is looked up on every read. The cast needs PrimaryColor to exist
                // and hold a Color; otherwise this getter throws.
                return (Color)Application.Current.Resources["PrimaryColor"];
            }
        }

        protected override Color? UnderlineColor
        {
            get
            {
                // Null means no underline color is given; how that is drawn is left to the base
                // filter.
                return null;
            }
        }
    }
}
