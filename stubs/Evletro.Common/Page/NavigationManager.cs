// Stands in for the vendor framework library: navigation on the app's main navigation stack.
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Com.Evletro.Common.Page
{
    public class NavigationManager
    {
        public static NavigationManager Instance { get; } = new NavigationManager();

        private static INavigation Navigation
        {
            get
            {
                Xamarin.Forms.Page main = Application.Current?.MainPage;
                if (main is FlyoutPage flyout)
                    main = flyout.Detail;
                return main?.Navigation;
            }
        }

        /// <summary>The page on top: the last modal page, else the top of the navigation stack.</summary>
        public Xamarin.Forms.Page CurrentPage
        {
            get
            {
                INavigation navigation = Navigation;
                if (navigation == null)
                    return Application.Current?.MainPage;
                return navigation.ModalStack.LastOrDefault() ?? navigation.NavigationStack.LastOrDefault();
            }
        }

        public Task PushAsync(Xamarin.Forms.Page page)
        {
            return Navigation.PushAsync(page);
        }
    }
}
