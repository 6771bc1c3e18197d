// Stands in for the vendor framework library: what an app offers the framework at start.
namespace Com.Evletro.Common.Template
{
    public interface IEvletroBaseApplication
    {
        /// <summary>Clears app-specific settings when the user resets the app.</summary>
        void ResetSettings();

        /// <summary>Registers the app's customised controls.</summary>
        void SetCustomizedControls();

        /// <summary>Registers the app's own pages in place of the framework's.</summary>
        void OverridePages();
    }
}
