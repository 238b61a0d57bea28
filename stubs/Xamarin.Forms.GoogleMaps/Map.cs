// Stand-in for the Xamarin.Forms.GoogleMaps NuGet package (not served here): the Map view of the
// app's XAML and code. It keeps real lists of pins and polygons; MoveToRegion sets VisibleRegion,
// and so does InitialCameraUpdate until the first MoveToRegion (a camera at zoom z shows
// 360/2^z degrees). Nothing is drawn here: a user's long press on the map is SendMapLongClicked.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : View
    {
        public static readonly BindableProperty InitialCameraUpdateProperty =
            BindableProperty.Create(nameof(InitialCameraUpdate), typeof(CameraUpdate), typeof(Map),
                propertyChanged: (b, o, n) => ((Map)b).OnInitialCameraUpdate((CameraUpdate)n));

        public static readonly BindableProperty MyLocationEnabledProperty =
            BindableProperty.Create(nameof(MyLocationEnabled), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        MapSpan _visibleRegion;
        bool _movedByCode;

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapType MapType { get; set; }

        public ObservableCollection<Polygon> Polygons { get; } = new ObservableCollection<Polygon>();

        public UiSettings UiSettings { get; } = new UiSettings();

        public CameraUpdate InitialCameraUpdate
        {
            get => (CameraUpdate)GetValue(InitialCameraUpdateProperty);
            set => SetValue(InitialCameraUpdateProperty, value);
        }

        public bool MyLocationEnabled
        {
            get => (bool)GetValue(MyLocationEnabledProperty);
            set => SetValue(MyLocationEnabledProperty, value);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        /// <summary>The region the map shows; null until a camera update or MoveToRegion.</summary>
        public MapSpan VisibleRegion
        {
            get => _visibleRegion;
            private set
            {
                _visibleRegion = value;
                OnPropertyChanged();
            }
        }

        public event EventHandler<MapLongClickedEventArgs> MapLongClicked;

        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            _movedByCode = true;
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
        }

        /// <summary>What a user's long press at <paramref name="point"/> does.</summary>
        public void SendMapLongClicked(Position point) => MapLongClicked?.Invoke(this, new MapLongClickedEventArgs(point));

        void OnInitialCameraUpdate(CameraUpdate update)
        {
            if (update == null || _movedByCode)
                return;
            var degrees = 360 / Math.Pow(2, update.Zoom);
            VisibleRegion = new MapSpan(update.Position, degrees, degrees);
        }
    }

    public class UiSettings
    {
        public bool MyLocationButtonEnabled { get; set; }
    }

    public class MapLongClickedEventArgs : EventArgs
    {
        public MapLongClickedEventArgs(Position point) => Point = point;

        public Position Point { get; }
    }

    public enum MapType
    {
        Street,
        Satellite,
        Hybrid
    }
}
