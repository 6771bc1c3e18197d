// Stands in for the phone platform: the Xamarin.Forms platform services, device info and system resources of a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Com.Evletro.Common.Util;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenreVia.Host
{
    public class HostPlatformServices : IPlatformServices
    {
        // Links handed to the platform to open, in order (tests read them).
        public static List<string> OpenedUris = new List<string>();
        // Where the platform prints what it does outside the screen (open-uri, open-app).
        public static TextWriter Output = Console.Out;

        /// <summary>
        /// Always false, even off the UI thread, where a phone's platform answers true there so
        /// callers go through the main thread.
        /// </summary>
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light, whatever theme the phone is set to.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            HostMainThread.Instance.Invoke(action);
        }

        // The phone opens web, phone and mail links itself, and links of installed apps; any other link has no app to open it.
        public void OpenUriAction(Uri uri)
        {
            if (!new[] { "http", "https", "tel", "mailto" }.Contains(uri.Scheme) && !HostExternalApps.InstalledSchemes.Contains(uri.Scheme))
                throw new InvalidOperationException("no app can open " + uri.OriginalString);
            OpenedUris.Add(uri.OriginalString);
            Output.WriteLine("open-uri: " + uri.OriginalString);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => HostMainThread.Instance.Invoke(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Subtitle: return 18;
                case NamedSize.Large: return 20;
                case NamedSize.Header: return 22;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Estimates from text length alone, 7 per character and 20 per line, ignoring fonts and
        /// heightConstraint, where a phone measures the native control. For example, 30 characters
        /// give 210 wide, and under widthConstraint 100 that wraps to 3 lines, 100 by 60.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? "";
            double width = Math.Max(10, text.Length * 7);
            double lines = 1;
            if (widthConstraint > 0 && !double.IsInfinity(widthConstraint) && width > widthConstraint)
            {
                lines = Math.Ceiling(width / widthConstraint);
                width = widthConstraint;
            }
            return new SizeRequest(new Size(width, lines * 20), new Size(10, 20));
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // Every request fails, where a phone downloads the stream.
            return Task.FromException<Stream>(new NotSupportedException("no network on the host: " + uri));
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // Throws, where a phone returns the app's isolated storage.
            throw new NotSupportedException("no isolated storage on the host");
        }

        public Ticker CreateTicker() => new HostTicker();

        // The app never asks to quit.
        public void QuitApplication()
        {
        }

        // Animations are off on this device, so Xamarin.Forms finishes them at once.
        class HostTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }
    }

    public class HostDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// One fixed screen, where a phone reports its own display.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    public class HostSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = LabelStyle(24);
            resources[Device.Styles.SubtitleStyleKey] = LabelStyle(18);
            resources[Device.Styles.BodyStyleKey] = LabelStyle(14);
            resources[Device.Styles.CaptionStyleKey] = LabelStyle(12);
            resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
            resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(12);
            return resources;
        }

        static Style LabelStyle(double fontSize)
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            return style;
        }
    }

    public static class HostPlatform
    {
        static readonly object _gate = new object();
        static bool _initialized;

        // Does what Forms.Init does on a phone; safe to call more than once.
        public static void Init()
        {
            lock (_gate)
            {
                if (_initialized)
                {
                    return;
                }
                _initialized = true;
                Device.PlatformServices = new HostPlatformServices();
                Device.Info = new HostDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, HostSystemResourcesProvider>();
                DependencyService.Register<IOpenExternalApp, HostExternalApps>();
            }
        }
    }
}
