/*
 * Tests app start-up. It covers the one-time migration of stored settings to new defaults, App
 * constructed with true (which builds no page), how app styles merge with base styles, and the
 * forwarding of lifecycle messages and links. Settings are written into a fresh folder through
 * FileProfileManager before the app starts with keepSettings, so App finds them on start. Static
 * logger and MessagingCenter state is restored in finally, because later tests share it.
 */
using System.Collections.Generic;
using System.IO;
using Com.Evletro.Common.Profile;
using Com.Evletro.Common.Profile.File;
using Com.Evletro.Common.Util;
using Xamarin.Forms;
using Xunit;
using ZenreVia.Host;

namespace ZenreVia.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Points the app at a new settings folder and writes each pair into it. A following start
        /// must use keepSettings, otherwise it would switch to yet another empty folder.
        /// </summary>
        private static void StoreEfaSettings(Dictionary<string, string> settings)
        {
            TestApp.NewSettingsFolder();
            var profile = new FileProfileManager(true, true);
            foreach (var setting in settings)
                profile.AddEfaSetting(setting.Key, setting.Value);
        }

        [Fact]
        public void FirstStartMigratesOldDefaultsOnceAndShowsTheTripSearch()
        {
            // Stores the old values: 10 for trITMOTvalue100 and 1 for useProxFootSearch.
            // std3_bikeSettings is an unrelated key.
            StoreEfaSettings(new Dictionary<string, string> { { "trITMOTvalue100", "10" }, { "useProxFootSearch", "1" }, { "std3_bikeSettings", "1" } });

            HostSession session = TestApp.Start(keepSettings: true);

            // The first start changed 10 to 15 and 1 to 0, and left std3_bikeSettings alone.
            Assert.Equal("15", ProfileManager.Instance.GetEfaSetting("trITMOTvalue100"));
            Assert.Equal("0", ProfileManager.Instance.GetEfaSetting("useProxFootSearch"));
            Assert.Equal("1", ProfileManager.Instance.GetEfaSetting("std3_bikeSettings"));
            Assert.Contains("Verbindung suchen", session.Run("show"));
            Assert.Contains("Verbindungssuche", session.Run("menu"));

            // The user sets the old default again; the next start reads the file and changes nothing.
            ProfileManager.Instance.AddEfaSetting("trITMOTvalue100", "10");
            // With SET_NEW_DEFAULT_VALUES already "true", the restart leaves the user's 10 in
            // place.
            TestApp.Start(keepSettings: true);
            Assert.Equal("10", ProfileManager.Instance.GetEfaSetting("trITMOTvalue100"));
            Assert.Equal("true", ProfileManager.Instance.GetAppSetting("SET_NEW_DEFAULT_VALUES"));
        }

        [Fact]
        public void OnlyTheChangedDefaultsAreMigratedAndEssentialsStartBuildsNoPage()
        {
            // 20 is not the old value 10, and 0 already equals the new value, so migration must
            // leave both alone.
            StoreEfaSettings(new Dictionary<string, string> { { "trITMOTvalue100", "20" }, { "useProxFootSearch", "0" } });
            // App is constructed directly here, without a HostSession, so the platform is
            // initialised by hand first.
            HostPlatform.Init();

            // Built this way, the app sets no MainPage, yet it still migrates settings, sets the
            // marker and loads the I18n texts.
            var app = new App(true);

            Assert.Null(app.MainPage);
            Assert.Equal("20", ProfileManager.Instance.GetEfaSetting("trITMOTvalue100"));
            Assert.Equal("0", ProfileManager.Instance.GetEfaSetting("useProxFootSearch"));
            Assert.True(ProfileManager.Instance.HasAppSetting("SET_NEW_DEFAULT_VALUES"));
            Assert.Equal("Verbindung suchen", Com.Evletro.Common.I18n.I18n.Get("CalculateTrip"));
        }

        [Fact]
        public void AppStylesWinOverTheBaseStylesWhichFillTheRest()
        {
            TestApp.Start();

            // PrimaryColor and the row height come from the app's styles, while the Grid style
            // comes from the base styles.
            Assert.Equal(Color.FromHex("#78BE19"), (Color)Application.Current.Resources["PrimaryColor"]);
            Assert.Equal(60, (int)Application.Current.Resources["DisruptionListViewRowHeight"]);
            Assert.IsType<Style>(Application.Current.Resources["Xamarin.Forms.Grid"]);
        }

        [Fact]
        public void LifecycleReachesSubscribersAndLinksReachThePlatform()
        {
            HostSession session = TestApp.Start();
            var messages = new List<string>();
            object subscriber = new object();
            foreach (string message in new[] { "OnAppStart", "OnAppSleep", "OnAppResume" })
                MessagingCenter.Subscribe<Application>(subscriber, message, sender => messages.Add(message));
            var log = new StringWriter();
            // Log output goes to a StringWriter so the link failure can be checked.
            EvletroLogger.Output = log;
            try
            {
                session.App.SendStart();
                session.Run("sleep");
                session.Run("resume");
                // A web link is handed to the platform, which records it in OpenedUris.
                session.Run("link https://zenrau.example/fahrplan");
                string screen = session.Run("link efa://trip?origin=zr:hbf");

                Assert.Equal(new[] { "OnAppStart", "OnAppSleep", "OnAppResume" }, messages);
                Assert.Contains("https://zenrau.example/fahrplan", HostPlatformServices.OpenedUris);
                Assert.Contains("Failed to open uri in OnAppLinkRequestReceived: efa://trip", log.ToString());
                Assert.DoesNotContain("error", screen);
                Assert.Contains("Verbindung suchen", screen);
            }
            finally
            {
                // Restores the logger and removes the subscriptions, because both are static and
                // would reach later tests.
                EvletroLogger.Output = System.Console.Error;
                foreach (string message in new[] { "OnAppStart", "OnAppSleep", "OnAppResume" })
                    MessagingCenter.Unsubscribe<Application>(subscriber, message);
            }
        }
    }
}
