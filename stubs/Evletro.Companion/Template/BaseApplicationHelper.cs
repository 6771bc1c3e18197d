// Stands in for the vendor framework library: starts the framework for an app.
using Com.Evletro.Common.Template;
using Com.Evletro.Common.Util.Helpers;
using Xamarin.Forms;

namespace Com.Evletro.Companion.Template
{
    public class BaseApplicationHelper
    {
        private readonly IEvletroBaseApplication _app;

        public BaseApplicationHelper(IEvletroBaseApplication app)
        {
            _app = app;
        }

        /// <summary>The full start: essentials, then the app's customised controls and pages.</summary>
        public void InitApplication()
        {
            InitEssentials();
            _app.SetCustomizedControls();
            _app.OverridePages();
        }

        /// <summary>What a start without pages needs: the app's strings and icons.</summary>
        public void InitEssentials()
        {
            ImageHelper.AppAssembly = _app.GetType().Assembly;
            Common.I18n.I18n.Load(_app.GetType().Assembly);
        }
    }
}
