// Stands in for the vendor framework library: the context menu of a trip event.
using System;
using Com.Evletro.Common.Efa.Basic;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    public class TripDetailContextMenuEventArgs : EventArgs
    {
        public TripEvent TripEvent { get; }
        public TripEventType Type { get; }

        public TripDetailContextMenuEventArgs(TripEvent tripEvent, TripEventType type)
        {
            TripEvent = tripEvent;
            Type = type;
        }
    }

    /// <summary>
    /// The context menu for a trip event. InitializeContextMenu raises ContextMenuEventTriggered with the event
    /// and the type it is taken as; the stand-in's menu has no entries of its own.
    /// </summary>
    public class TripDetailContextMenu
    {
        public TripEvent TripEvent { get; }
        public TripEventType Type { get; }
        /// <summary>The third constructor argument; the app always passes true, its meaning is not known.</summary>
        public bool Flag { get; }

        public event EventHandler<TripDetailContextMenuEventArgs> ContextMenuEventTriggered;

        public TripDetailContextMenu(TripEvent tripEvent, TripEventType type, bool flag)
        {
            TripEvent = tripEvent;
            Type = type;
            Flag = flag;
        }

        public void InitializeContextMenu()
        {
            ContextMenuEventTriggered?.Invoke(this, new TripDetailContextMenuEventArgs(TripEvent, Type));
        }
    }
}
