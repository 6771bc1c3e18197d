// Stands in for the vendor framework library: the page of a line's notes.
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template.Page
{
    public class DisruptionLineDetailPage : ContentPage
    {
        public DisruptionLineDetailPage(List<Note> notes, Line line)
        {
            Title = Common.I18n.I18n.Get("DisruptionLineDetailPage_Title");
        }
    }
}
