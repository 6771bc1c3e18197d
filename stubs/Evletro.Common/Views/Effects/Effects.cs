// Stands in for the vendor framework library: styling effects set from XAML; a phone platform would draw them, here they are plain attached properties.
using Xamarin.Forms;

namespace Com.Evletro.Common.Views.Effects
{
    public static class SwitchEffect
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.CreateAttached("IsEnabled", typeof(bool), typeof(SwitchEffect), false);
        public static readonly BindableProperty TrackColorInactiveProperty = BindableProperty.CreateAttached("TrackColorInactive", typeof(Color), typeof(SwitchEffect), Color.Default);
        public static readonly BindableProperty TrackColorActiveProperty = BindableProperty.CreateAttached("TrackColorActive", typeof(Color), typeof(SwitchEffect), Color.Default);
        public static readonly BindableProperty ThumbColorActiveProperty = BindableProperty.CreateAttached("ThumbColorActive", typeof(Color), typeof(SwitchEffect), Color.Default);
        public static readonly BindableProperty ThumbColorInactiveProperty = BindableProperty.CreateAttached("ThumbColorInactive", typeof(Color), typeof(SwitchEffect), Color.Default);
    }

    public static class ListViewEffect
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.CreateAttached("IsEnabled", typeof(bool), typeof(ListViewEffect), false);
    }

    public static class EntryEffect
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.CreateAttached("IsEnabled", typeof(bool), typeof(EntryEffect), false);
        public static readonly BindableProperty IsAutoCompleteProperty = BindableProperty.CreateAttached("IsAutoComplete", typeof(bool), typeof(EntryEffect), true);
        public static readonly BindableProperty HasClearTextIconProperty = BindableProperty.CreateAttached("HasClearTextIcon", typeof(bool), typeof(EntryEffect), false);
    }
}
