/*
 * Shows one business's billing location on a Google map page and lets the user go back. Init takes
 * the business record passed in, finds the page's map control by name, and starts GetLocation
 * without waiting for it. GetLocation pins the stored billing coordinates and centers on them, or
 * else centers on the device's current position. Back uses the shared status flag so that repeated
 * taps pop the page only once.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Plugin.Settings;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Xamarin.Forms;
using PCLStorage;

namespace Renmetor.PageModels.Client
{
	public class BusinessMapPageModel : BasePageModel
	{
		Xamarin.Forms.GoogleMaps.Map _map;
		public Xamarin.Forms.GoogleMaps.Map map
		{
			get { return _map; }
			set
			{
				if (object.Equals(_map, value))
					return;
				_map = value;
				RaisePropertyChanged();
			}
		}

		Xamarin.Forms.Command _DriverProfileCommand;
		public Xamarin.Forms.Command DriverProfileCommand
		{
			get { return _DriverProfileCommand; }
			set
			{
				if (object.Equals(_DriverProfileCommand, value))
					return;
				_DriverProfileCommand = value;
				RaisePropertyChanged();
			}
		}

		Xamarin.Forms.Command _RefreshCommand;
		public Xamarin.Forms.Command RefreshCommand
		{
			get { return _RefreshCommand; }
			set
			{
				if (object.Equals(_RefreshCommand, value))
					return;
				_RefreshCommand = value;
				RaisePropertyChanged();
			}
		}

		private double latitud, longitud;

		accountBusiness infoBusiness;
		public BusinessMapPageModel()
		{
			
			// Gives infoBusiness a non-null value until Init replaces it with the navigation data.
			infoBusiness = new accountBusiness();


			BackCommand = new Xamarin.Forms.Command(async () => await Back());


		}

		public override void Init(object initData)
		{
			base.Init(initData);
			// A null initData passes this cast, and the null dereference in GetLocation is then
			// handled by its catch branch.
			infoBusiness = (accountBusiness)initData;

			map = CurrentPage.FindByName<Xamarin.Forms.GoogleMaps.Map>("map");

			// Not awaited, so Init returns before the map has moved.
			_ = GetLocation();
		}

		async Task GetLocation()
		{
			try
			{
				ValidateList oValidate = new ValidateList();

				// A coordinate of exactly 0 counts as missing, so latitude 0 with longitude -74
				// falls through to the device-position branch.
				if (infoBusiness.BillLatitude!=null && infoBusiness.BIlLongitude!=null  &&
					infoBusiness.BillLatitude!=0 && infoBusiness.BIlLongitude!=0)
				{
					// The map animates to a region with a 0.2-mile radius around the billing
					// point.
					map.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(
					   new Xamarin.Forms.GoogleMaps.Position(Convert.ToDouble(infoBusiness.BillLatitude), Convert.ToDouble(infoBusiness.BIlLongitude)), Xamarin.Forms.GoogleMaps.Distance.FromMiles(0.2)),true);

					map.Pins.Add(new Xamarin.Forms.GoogleMaps.Pin
					{
						Address = infoBusiness.companyName,
						Label = infoBusiness.BillingAddressLine1,
						Position = new Xamarin.Forms.GoogleMaps.Position(Convert.ToDouble(infoBusiness.BillLatitude), Convert.ToDouble(infoBusiness.BIlLongitude)),
						IsVisible = true
					}); 
				}
				else
				{
					Plugin.Geolocator.Abstractions.Position oPosition = await oValidate.PosicionActual();
					// If no position comes back, the map stays where it was.
					if (oPosition != null)
					{
						map.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(
					new Xamarin.Forms.GoogleMaps.Position(oPosition.Latitude, oPosition.Longitude), Xamarin.Forms.GoogleMaps.Distance.FromMiles(0.2)),true);
					}
				}

			} catch (Exception e)
			{
				Crashes.TrackError(e);
				// The fallback asks the geolocator directly and waits at most 5 seconds.
				Plugin.Geolocator.Abstractions.Position oPosition = await Plugin.Geolocator.CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(5));

				if (oPosition == null)
				{
					await CoreMethods.DisplayAlert(stringTitleMessage, ErrorGPSMessage, stringAccept);
					status = Status.NORMAL;
					return;
				}
				map.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(
					new Xamarin.Forms.GoogleMaps.Position(oPosition.Latitude, oPosition.Longitude), Xamarin.Forms.GoogleMaps.Distance.FromMiles(0.2)),true);

			}
		}

		async Task Back()
		{
			// While a pop is RUNNING, further taps do nothing.
			if (status == Status.NORMAL)
			{
				status = Status.RUNNING;
				await CoreMethods.PopPageModel(false, true);
				status = Status.NORMAL;
			}
		}
	}
}
