// Stands in for the vendor framework library: the user's profile (settings and favourites).
using System.Collections.Generic;
using Com.Evletro.Common.Efa.Basic;

namespace Com.Evletro.Common.Profile
{
    public class FavouriteConnectionVia
    {
        public Odv Point { get; set; }
    }

    public class FavouriteConnection
    {
        public Odv Origin { get; set; }
        public Odv Destination { get; set; }
        public List<FavouriteConnectionVia> Vias { get; set; } = new List<FavouriteConnectionVia>();
    }

    public class FavouriteOdv
    {
        public Odv Point { get; set; }
        public string Label => Point?.Name;
        public double CoordX => Point?.CoordX ?? double.MinValue;
    }

    public class ProfileData
    {
        public Dictionary<string, string> AppSettings { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> EfaSettings { get; set; } = new Dictionary<string, string>();
        public List<FavouriteConnection> FavouriteConnections { get; set; } = new List<FavouriteConnection>();
        public List<FavouriteOdv> FavouriteOdvs { get; set; } = new List<FavouriteOdv>();
        public List<Line> FavouriteLines { get; set; } = new List<Line>();
    }

    /// <summary>App and EFA settings and the favourites; an implementation decides where they are kept.</summary>
    public abstract class ProfileManager
    {
        public static ProfileManager Instance { get; private set; }

        public static void Init(ProfileManager impl)
        {
            Instance = impl;
        }

        protected ProfileData Data { get; set; } = new ProfileData();

        /// <summary>Keeps the current data.</summary>
        public abstract void Save();

        public List<FavouriteConnection> FavouriteConnections => Data.FavouriteConnections;
        public List<FavouriteOdv> FavouriteOdvs => Data.FavouriteOdvs;
        public List<Line> FavouriteLines => Data.FavouriteLines;

        public bool HasAppSetting(string key) => Data.AppSettings.ContainsKey(key);
        public bool HasEfaSetting(string key) => Data.EfaSettings.ContainsKey(key);

        public string GetAppSetting(string key, string defaultValue = null)
        {
            return Data.AppSettings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public string GetEfaSetting(string key, string defaultValue = null)
        {
            return Data.EfaSettings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public bool GetBoolAppSettings(string key)
        {
            return bool.TryParse(GetAppSetting(key), out bool value) && value;
        }

        public void AddAppSetting(string key, string value)
        {
            Data.AppSettings[key] = value;
            Save();
        }

        public void AddEfaSetting(string key, string value)
        {
            Data.EfaSettings[key] = value;
            Save();
        }
    }
}
