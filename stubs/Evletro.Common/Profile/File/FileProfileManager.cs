// Stands in for the vendor framework library: the profile kept in a file between starts.
using System;
using System.IO;
using System.Text.Json;

namespace Com.Evletro.Common.Profile.File
{
    /// <summary>
    /// Keeps the profile in "profile.json" in the folder named by the environment variable ZENREVIA_SETTINGS
    /// (else the user's application data folder).
    /// </summary>
    public class FileProfileManager : ProfileManager
    {
        private readonly bool _keepAppSettings;
        private readonly bool _keepEfaSettings;

        public FileProfileManager(bool keepAppSettings, bool keepEfaSettings)
        {
            _keepAppSettings = keepAppSettings;
            _keepEfaSettings = keepEfaSettings;
            if (System.IO.File.Exists(FilePath))
            {
                Data = JsonSerializer.Deserialize<ProfileData>(System.IO.File.ReadAllText(FilePath)) ?? new ProfileData();
            }
        }

        public static string Folder => Environment.GetEnvironmentVariable("ZENREVIA_SETTINGS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenreVia");

        public static string FilePath => Path.Combine(Folder, "profile.json");

        public override void Save()
        {
            ProfileData kept = new ProfileData
            {
                AppSettings = _keepAppSettings ? Data.AppSettings : new ProfileData().AppSettings,
                EfaSettings = _keepEfaSettings ? Data.EfaSettings : new ProfileData().EfaSettings,
                FavouriteConnections = Data.FavouriteConnections,
                FavouriteOdvs = Data.FavouriteOdvs,
                FavouriteLines = Data.FavouriteLines
            };
            Directory.CreateDirectory(Folder);
            System.IO.File.WriteAllText(FilePath, JsonSerializer.Serialize(kept, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
