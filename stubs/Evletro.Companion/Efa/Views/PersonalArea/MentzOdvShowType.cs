// Stands in for the vendor framework library: what a favourite stop card shows.
namespace Com.Evletro.Companion.Efa.Views.PersonalArea
{
    public enum MentzOdvShowType
    {
        Empty,
        Loading,
        Departures,
        Info
    }
}
