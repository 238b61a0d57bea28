/*
 * Drives parts of the shop screens: it rotates a banner carousel on a timer, lets the user pick or
 * take a photo, and posts account details to the server. Both photo methods start the media
 * plugin, ask the user through an action sheet, and read the chosen file fully into memory.
 * ChangeImageProfile stores the image as base64 in local database rows and the global current
 * employee. UpdownImage returns the raw bytes with an image source instead. When no camera is
 * available or photo capture isn't supported, no prompt appears: ChangeImageProfile still returns
 * true, and UpdownImage returns an empty byte array with the image it was given.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.SecureStorage;
using Plugin.Settings;
using System;
using System.Threading.Tasks;
using Xamarin.CustomControls;
using Xamarin.Forms;
using System.IO;
using Renmetor.Modelo.Pagadito;
using System.Xml.Serialization;
using Plugin.Messaging;
using ModernHttpClient;
using Plugin.Geolocator;
using Xamarin.Essentials;

namespace Renmetor.Helpers
{
    /// <summary>
    /// Has no fields, so each method depends only on its arguments, the plugins and global state.
    /// </summary>
    public class MainEcommerceHelpers
    {
        public void ScrolledBanners(Xamarin.Forms.CarouselView Carousel)
        {
            try
            {
                int positionBanner = 0;
                // Returning true keeps the timer running every 10 seconds for the life of the app.
                // The first tick shows position 0, the next ones 1 and 2, and then the counter
                // wraps back to 0, so only the first three positions are ever shown.
                Device.StartTimer(TimeSpan.FromSeconds(10), () =>
                {
                    // The lambda captures positionBanner, so the counter keeps its value between
                    // ticks.
                    Carousel.Position = positionBanner;
                    positionBanner++;
                    if (positionBanner == 3)
                    {
                        positionBanner = 0;
                    }
                    return true;
                });

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        public async Task<bool> ChangeImageProfile(ImageSource image, clienteModel customer, DataAcces db)
        {
            try
            {
                MediaFile file = null;
                Stream stream = null;
                await CrossMedia.Current.Initialize();
                if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
                {

                    // The action sheet is shown on the main thread, so this method can be awaited
                    // from a background thread. Any result other than the two option texts, such
                    // as the cancel button, leaves file null and nothing changes.
                    var result = await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayActionSheet("Cambiar imagen", "Cancelar", null, new string[] { "Galeria", "Camara" }));
                    if (result == "Galeria")
                    {

                        file = await CrossMedia.Current.PickPhotoAsync(null);

                    }
                    else if (result == "Camara")
                    {

                        file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
                        {

                            Directory = "Profile",
                            Name = "Profile.jpg",
                            PhotoSize= PhotoSize.Small,
                            SaveMetaData= false,
                            CompressionQuality=100
                        });
                    }
                    if (file != null)
                    {
                        stream = file.GetStream();
                        // The buffer is sized from the stream length, so the whole photo is held
                        // in memory before it is encoded.
                        byte[] bytes = new byte[stream.Length];
                        await stream.ReadAsync(bytes, 0, (int)stream.Length);
                        stream.Dispose();

                        // The same base64 text goes to the customer row, the matching employee row
                        // and the global current employee, so all three show the same picture.
                        string imgBase64ToString = Convert.ToBase64String(bytes);

                        customer.image = imgBase64ToString;
                        db.Update(customer);

                        // The employee is matched on both login id and tenant. If there is no
                        // match, only the customer row is updated.
                        var userEmployee = db.Get<vw_employees>(e => e.userLoginId == customer.userLoginId && e.tenantId == customer.tenantId);

                        if (userEmployee != null)
                        {
                            userEmployee.image = imgBase64ToString;
                            db.Update(userEmployee);
                        }

                        variablesGlobal.current_employee.image = imgBase64ToString;
                        // The image source reopens the media file every time it loads, rather than
                        // reusing the bytes that were read.
                        image = ImageSource.FromStream(() =>
                        {
                            return file.GetStream();
                        });
                        bytes = null;
                    }

                    file = null;
                    stream = null;
                }

                return true;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // Failures are reported to App Center, and the result is false.
                return false;
            }
        }
        
        /// <summary>
        /// Returns at once. The post runs on a thread-pool task that isn't awaited, and a null
        /// customer sends nothing.
        /// </summary>
        public void UpdateCustomerInfo(clienteModel customer, UserLog userConnected)
        {
            Task.Run(async () =>
            {
                if (customer != null)
                {
                    account account = new account();
                    account.accountId = customer.accountId;
                    account.tenantId = customer.tenantId;
                    account.image = customer.image;
                    // A missing "isShopping" value comes back null, and Convert.ToInt32 turns null
                    // into 0, so the flag is false. A stored "2" gives 2, so the flag is true.
                    if (Convert.ToInt32(CrossSecureStorage.Current.GetValue("isShopping")) > 0)
                    {
                        account.inShoppingCar = true;
                    }
                    else
                    {
                        account.inShoppingCar = false;
                    }

                    await RestClient.Post<account>(Constants.PostAccounts, account, userConnected.userName, userConnected.password);
                }                
            });
        }

        /// <summary>
        /// Returns the photo bytes and a matching image source. If no file is chosen, the bytes
        /// have length 0 and the image is the same one that was passed in.
        /// </summary>
        public async Task<Tuple<byte[], ImageSource>> UpdownImage(ImageSource image)
        {
            MediaFile file = null;
            Stream stream = null;
            byte[] bytes = new byte[0];
            await CrossMedia.Current.Initialize();
            if (CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported)
            {

                // Unlike ChangeImageProfile, this awaits the action sheet without switching
                // threads, so callers should be on the main thread.
                var result = await Application.Current.MainPage.DisplayActionSheet("Cambiar imagen", "Cancelar", null, new string[] { "Galeria", "Camara" });
                if (result == "Galeria")
                {

                    file = await CrossMedia.Current.PickPhotoAsync(null);

                }
                else if (result == "Camara")
                {

                    file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
                    {

                        Directory = "Profile",
                        Name = "order.jpg",
                        PhotoSize = PhotoSize.Small,
                        SaveMetaData = false,
                        CompressionQuality = 100
                    });
                }
                if (file != null)
                {
                    stream = file.GetStream();
                    bytes = new byte[stream.Length];
                    await stream.ReadAsync(bytes, 0, (int)stream.Length);                    

                    stream.Dispose();
                    // Only the local variable is replaced, so the caller gets the new source only
                    // through the returned tuple.
                    image = ImageSource.FromStream(() =>
                    {
                        return file.GetStream();
                    });                    
                }
            }
            return Tuple.Create<byte[], ImageSource>(bytes, image); 

        }
    }
}
