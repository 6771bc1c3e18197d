// Stands in for the vendor framework library: the context menu of a trip event.
using System;
using Com.Evletro.Common.Efa.Basic;

namespace Com.Evletro.Companion.Efa.Views.Trips
{
    /// <summary>The menu's choice; the stand-in's menu has no entries, so there is none to tell.</summary>
    public class TripDetailContextMenuEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The context menu for a trip event (taken as the given type). InitializeContextMenu raises ContextMenuEventTriggered;
    /// the stand-in's menu has no entries of its own. The app always passes true as the third argument, whose meaning is
    /// not known.
    /// </summary>
    public class TripDetailContextMenu
    {
        public event EventHandler<TripDetailContextMenuEventArgs> ContextMenuEventTriggered;

        public TripDetailContextMenu(TripEvent tripEvent, TripEventType type, bool flag)
        {
        }

        public void InitializeContextMenu()
        {
            ContextMenuEventTriggered?.Invoke(this, new TripDetailContextMenuEventArgs());
        }
    }
}
