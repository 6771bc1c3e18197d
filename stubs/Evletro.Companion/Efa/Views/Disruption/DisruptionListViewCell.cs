// Stands in for the vendor framework library: a row of the disruption list.
using Xamarin.Forms;

namespace Com.Evletro.Companion.Efa.Views.Disruption
{
    /// <summary>
    /// A disruption list row bound to the line's disruption item; Init builds the View.
    /// </summary>
    public class DisruptionListViewCell : ViewCell
    {
        public DisruptionListViewCell()
        {
            Init();
        }

        protected virtual void Init() { }
    }
}
