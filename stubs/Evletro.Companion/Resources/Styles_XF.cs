// Stands in for the vendor framework's base style dictionary (Com.Evletro.Companion.Resources.Styles_XF).
using Xamarin.Forms;

namespace Com.Evletro.Companion.Resources
{
    /// <summary>
    /// The framework's default keys. The app copies its own Styles_XF first and takes from here
    /// only the keys it does not define, so the app's values win over these.
    /// </summary>
    public class Styles_XF : ResourceDictionary
    {
        public Styles_XF()
        {
            // Keys the app reads but does not define.
            Add("ContentTextColor", Color.FromHex("#333333"));
            Add("ToolbarElementColor", Color.White);
            Add("RealtimeDelayColor", Color.FromHex("#D50000"));
            Add("TripDetailPrimaryTextColor", Color.FromHex("#000000"));
            Add("TripDetailSecondaryTextColor", Color.FromHex("#797979"));
            Add("PersonalAreaPrimaryTextColor", Color.FromHex("#000000"));
            Add("PersonalAreaSecondaryTextColor", Color.FromHex("#797979"));
            // Read with an (int) cast, so it must be a boxed int.
            Add("DisruptionListViewRowHeight", 60);

            // Implicit Grid style, stored under the key "Xamarin.Forms.Grid".
            var gridStyle = new Style(typeof(Grid));
            gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0.0 });
            gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0.0 });
            Add(gridStyle);

            // Base versions of keys the app also defines; the app's entries replace these.
            Add("PrimaryColor", Color.FromHex("#0063AF"));
            Add("SecondaryColor", Color.FromHex("#004A83"));
            Add("FontSizeMedium", 16.0);
            var labelMedium = new Style(typeof(Label));
            labelMedium.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            labelMedium.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16.0 });
            Add("LabelMediumStyle", labelMedium);
        }
    }
}
