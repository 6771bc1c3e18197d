/*
 * Resource dictionary whose entries are loaded from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Com.Evletro.ZenreVia.Resources
{
    public partial class Styles_XF : ResourceDictionary
    {
        public Styles_XF()
        {
            // Must run in the constructor so entries exist once constructed.
            InitializeComponent();
        }
    }
}
