// Stands in for the vendor framework library: commands a controller sends to its listener.
namespace Com.Evletro.Common.Commands
{
    public enum EvletroCommandAction
    {
        NEW_TRIP_RESULTS
    }

    public class EvletroCommand
    {
        public EvletroCommand(EvletroCommandAction action)
        {
            Action = action;
        }

        public EvletroCommandAction Action { get; }
    }
}
