// Stands in for the vendor framework library: the profile kept in a file between starts.
using System;
using System.IO;
using System.Text.Json;

namespace Com.Evletro.Common.Profile.File
{
    /// <summary>
    /// Keeps the profile in "profile.json" in the folder named by the environment variable ZENREVIA_SETTINGS
    /// (else the user's application data folder). The app keeps both its app and EFA settings (true, true), as this
    /// stand-in always does.
    /// </summary>
    public class FileProfileManager : ProfileManager
    {
        public FileProfileManager(bool keepAppSettings, bool keepEfaSettings)
        {
            if (System.IO.File.Exists(FilePath))
            {
                Data = JsonSerializer.Deserialize<ProfileData>(System.IO.File.ReadAllText(FilePath)) ?? new ProfileData();
            }
        }

        private static string Folder => Environment.GetEnvironmentVariable("ZENREVIA_SETTINGS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenreVia");

        private static string FilePath => Path.Combine(Folder, "profile.json");

        public override void Save()
        {
            Directory.CreateDirectory(Folder);
            System.IO.File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }
    }
}
