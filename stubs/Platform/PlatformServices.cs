// Stand-in for the Xamarin.Forms platform (the Android head's Forms.Init), which no registry serves for
// this machine: Device.PlatformServices doing the plain thing with nothing drawn. Main-thread calls run
// at once on the calling thread, timers are System.Threading timers, sizes are fixed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs.Platform
{
    public class StandInPlatformServices : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// This is always false, and BeginInvokeOnMainThread runs the action at once on the
        /// caller's thread, unlike Android, which posts work from other threads to the main looper.
        /// </summary>
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new StandInTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>Android's default text sizes, in dp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            // The cancellation token is not passed on here, so cancelling does not stop the
            // download.
            return Http.GetStreamAsync(uri);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(FormsStandIn.StoreFolder);

        public void OpenUriAction(Uri uri)
        {
            lock (FormsStandIn.OpenedUris)
                FormsStandIn.OpenedUris.Add(uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            // The callback runs on a thread-pool thread, unlike Android, which runs it on the main
            // thread.
            timer = new Timer(_ =>
            {
                bool again;
                try { again = callback(); }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Stubs.Platform: timer callback failed, timer stopped: " + e);
                    again = false;
                }
                if (again)
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }, null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            FormsStandIn.QuitRequested = true;
        }

        /// <summary>
        /// Every view measures as zero size here, unlike Android, which measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            return new SizeRequest(Size.Zero);
        }
    }

    /// <summary>The animation clock: a 16 ms System.Threading timer while animations run.</summary>
    class StandInTicker : Ticker
    {
        Timer _timer;

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => SendSignals(), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>Screen of a common phone (360x640 dp) or tablet (800x1280 dp).</summary>
    class StandInDeviceInfo : DeviceInfo
    {
        readonly Size _scaled;

        public StandInDeviceInfo(TargetIdiom idiom)
        {
            _scaled = idiom == TargetIdiom.Tablet ? new Size(800, 1280) : new Size(360, 640);
        }

        public override Size PixelScreenSize => new Size(_scaled.Width * ScalingFactor, _scaled.Height * ScalingFactor);

        public override Size ScaledScreenSize => _scaled;

        public override double ScalingFactor => 2;
    }
}
