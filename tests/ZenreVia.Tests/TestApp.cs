using System;
using System.IO;
using Com.Evletro.Common.Efa.Content;
using Com.Evletro.Common.Efa.Server;
using Com.Evletro.Common.Util;
using Xunit;
using ZenreVia.Host;

// Xamarin.Forms state (Application.Current, Device) is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenreVia.Tests
{
    /// <summary>Starts the app in the host's platform stand-in, on a fresh settings folder and a test's own journey data.</summary>
    public static class TestApp
    {
        /// <summary>A new, empty settings folder, made the app's settings folder.</summary>
        public static string NewSettingsFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "zenrevia-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("ZENREVIA_SETTINGS", folder);
            return folder;
        }

        /// <summary>Makes the given JSON the journey server's data.</summary>
        public static void UseJourneys(string json)
        {
            string file = Path.Combine(Path.GetTempPath(), "zenrevia-journeys-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, json);
            JourneyServer.DataFile = file;
        }

        /// <summary>
        /// Starts the app as the host does (new App(), start) and returns the session: on a new settings folder, or with
        /// keepSettings on the folder already set (prepared by the test, or kept from the last start for a restart).
        /// </summary>
        public static HostSession Start(string journeysJson = null, bool keepSettings = false)
        {
            if (!keepSettings)
                NewSettingsFolder();
            UseJourneys(journeysJson ?? "{}");
            foreach (string key in new[] { "Origin", "Destination", "DeparturePoint", "DateTimeSetting" })
                GlobalDataManager.Instance.SetGlobalValue(key, null);
            var session = new HostSession();
            session.Start(() => new App());
            return session;
        }

        /// <summary>Chooses the trip search's origin and destination (by stop id) and today's departure time, as the stop search and the picker do.</summary>
        public static void ChooseTrip(string from, string to, double hour)
        {
            GlobalDataManager.Instance.SetGlobalValue("Origin", JourneyServer.Instance.GetStop(from));
            GlobalDataManager.Instance.SetGlobalValue("Destination", JourneyServer.Instance.GetStop(to));
            GlobalDataManager.Instance.SetGlobalValue("DateTimeSetting", new DateTimeSetting { Date = DateTime.Today, Time = TimeSpan.FromHours(hour) });
        }

        /// <summary>Each text is found after the one before it.</summary>
        public static void AssertInOrder(string screen, params string[] texts)
        {
            int at = 0;
            foreach (string text in texts)
            {
                int found = screen.IndexOf(text, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "'" + text + "' not found in order in:\n" + screen);
                at = found + text.Length;
            }
        }
    }
}
