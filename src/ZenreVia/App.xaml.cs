/*
 * Sets up the application object: it merges style resources, initialises the profile and app
 * configuration singletons, and then runs either the full start-up or only the essentials through
 * a shared helper. A one-time migration rewrites two stored settings that still hold old default
 * values. Deep links and lifecycle events are passed on to other code rather than handled here.
 */
using System;
using Com.Evletro.Common.Profile.File;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Template;
using Com.Evletro.Common.Util;
using Com.Evletro.Companion.Template;
using Com.Evletro.Companion.Template.Page;
using Com.Evletro.Companion.Util;
using Xamarin.Forms;

namespace ZenreVia
{
    public partial class App : Application, IEvletroBaseApplication
    {
        /// <summary>
        /// App-setting key whose presence marks the settings migration as done, so later launches
        /// skip it.
        /// </summary>
        private const string SET_NEW_DEFAULT_VALUES = "SET_NEW_DEFAULT_VALUES";
        private BaseApplicationHelper _baseApplicationHelper = default;

        /// <summary>
        /// Parameterless start runs the full initialisation and shows the main page.
        /// </summary>
        public App() : this(false)
        {

        }

        /// <summary>
        /// Order matters: styles are merged first, and the profile manager must be initialised
        /// before SetNewDefaultSettings, which reads ProfileManager.Instance. Essentials mode
        /// migrates settings before the helper runs, sets no MainPage, and full mode migrates after
        /// it.
        /// </summary>
        public App(bool onlyEssentials) {
            InitializeComponent();
            InitStyleResources();

            ProfileManager.Init(new FileProfileManager(true, true));
            AppConfig.Init(new IXROVELAppConfig());
           
            _baseApplicationHelper = new BaseApplicationHelper(this);

            if (!onlyEssentials) {
                _baseApplicationHelper.InitApplication();

                SetNewDefaultSettings();

                MainPage = new MainPage();
            } else {
                SetNewDefaultSettings();

                _baseApplicationHelper.InitEssentials();
            }
        }

        /// <summary>
        /// Rewrites a setting only when it still holds the exact old value. For example, a stored
        /// "10" becomes "15", while "20" or an absent key is left alone.
        /// </summary>
        private void SetNewDefaultSettings() {

            // This flag is used to ensure that the following code is executed only once
            if (!ProfileManager.Instance.HasAppSetting(SET_NEW_DEFAULT_VALUES)) {

                // Change the value of itModeOneTripTimes
                if (ProfileManager.Instance.HasEfaSetting("trITMOTvalue100") && ProfileManager.Instance.GetEfaSetting("trITMOTvalue100", null).Equals("10")) {
                    ProfileManager.Instance.AddEfaSetting("trITMOTvalue100", "15");
                }

                // Change the proxFootSearch defaults for the PoixBar
                if (ProfileManager.Instance.HasEfaSetting("useProxFootSearch") && ProfileManager.Instance.GetEfaSetting("useProxFootSearch", null).Equals("1")) {
                    ProfileManager.Instance.AddEfaSetting("useProxFootSearch", "0");
                }

            } else {
                // The marker is already stored, so this returns before writing it again.
                return;
            }

            // Reached only when the marker was absent. It is written even if neither setting
            // changed, so the checks never run again.
            ProfileManager.Instance.AddAppSetting(SET_NEW_DEFAULT_VALUES, "true");
        }
        

        /// <summary>
        /// Entries from the app's own dictionary are added without a check, while base entries are
        /// added only for missing keys. For any key defined in both, the app's value wins.
        /// </summary>
        private void InitStyleResources() {
            if (Resources == null) {
                Resources = new ResourceDictionary();
            }

            ResourceDictionary customResDict = new Com.Evletro.ZenreVia.Resources.Styles_XF();
            foreach (string key in customResDict.Keys) {
                Resources.Add(key, customResDict[key]);
            }

            ResourceDictionary baseResDict = new Com.Evletro.Companion.Resources.Styles_XF();
            foreach (string key in baseResDict.Keys) {
                if (!Resources.ContainsKey(key)) {
                    Resources.Add(key, baseResDict[key]);
                }
            }
        }
       

        /// <summary>
        /// On platforms other than iOS, the URI is opened through the configured helper, and any
        /// exception is logged and not rethrown. The base handler runs on every platform.
        /// </summary>
        protected override void OnAppLinkRequestReceived(Uri uri) // custom Uri scheme (e.g. efa://...)
        {
            //   -> UGLY FIX FOR IOS APPLINK ... ONAPPLINKREQUESTRECIEVED IS CALLED TWICE

           
           if (Device.RuntimePlatform != Device.iOS) {
                try {
                    CompanionAppConfig.Instance.OpenUriHelper.OpenUri(uri, null);
                } catch (Exception e) {
                    EvletroLogger.e("Failed to open uri in OnAppLinkRequestReceived: " + uri.ToString() + " " + e);
                }
            }
           
            base.OnAppLinkRequestReceived(uri);

        }


        /// <summary>
        /// Lifecycle events go out as messages with Application as the sender type, so subscribers
        /// must use that type and the exact message string.
        /// </summary>
        protected override void OnStart() {
            MessagingCenter.Send<Application>(this, "OnAppStart");
        }

        protected override void OnSleep() {
            MessagingCenter.Send<Application>(this, "OnAppSleep");
        }

        protected override void OnResume() {
            MessagingCenter.Send<Application>(this, "OnAppResume");
        }


        /// <summary>
        /// Custom implementation of ResetSettings in IEvletroBaseApplication
        /// </summary>
        public void ResetSettings() {

        }


        /// <summary>
        /// Custom implementation of SetCustomizedControls in IEvletroBaseApplication
        /// </summary>
        public void SetCustomizedControls() {
            // no specials here
        }

        /// <summary>
        /// Custom implementation of OverridePages in IEvletroBaseApplication
        /// </summary>
        public void OverridePages() {
            
        }
       

    }
}
