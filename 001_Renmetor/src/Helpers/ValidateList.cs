/*
 * Helpers for an order-entry screen. Some read the local database through DataAcces: item
 * exclusions, config-driven values, today's route and the configured booklet. Others ask for
 * location and storage permissions and read the GPS position. The rest step the quantity of an
 * Orden row up or down or settle it, recompute its amount through CalculateAmount, and for
 * bullet-point items prompt for a coupon code at most twice. Orden rows are changed in place, and
 * their icon names and stock flags follow from cantidad and existencias.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Renmetor.Datos;
using Renmetor.Language;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;

namespace Renmetor.Helpers
{
    public class ValidateList
    {
		/// <summary>
		/// Supplies the localized titles, messages and button labels for the coupon prompts and
		/// alerts in PlusList and CompleteList.
		/// </summary>
		TrasladeText traslade = new TrasladeText();

        // True when the item is not excluded from the customer's account (accountExcludeItemXref).
        public bool validateExcludeList(ordenModel product, clienteModel customer)
        {
            // Opens and disposes its own DataAcces per call. Tenant and item come from the product
            // and the account from the customer, so all three must match one exclusion row for the
            // item to be rejected.
            using (var db = new DataAcces())
                return db.Get<accountExcludeItemXref>(a => a.itemId == product.itemId && a.tenantId == product.tenantId && a.accountId == customer.accountId) == null;
        }

		/// <summary>
		/// Returns the current local date and time moved back by the day count stored in the active
		/// SM102 config row for the user's tenant. The row is not null-checked, so it must exist.
		/// </summary>
		public DateTime GetFechaPasada(UserLog userConnected)
        {
            using (DataAcces db = new DataAcces())
            {
                vw_Config configVenta = db.Get<vw_Config>(a => a.active == true && a.tenantId == userConnected.tenantId && a.code.Equals("SM102"));
                var totalPermition = 0;
                // An empty parameter falls back to defaultValue. For example, parameter "" with
                // defaultValue 30 gives 30 days, and parameter "7" gives 7.
                if (String.IsNullOrEmpty(configVenta.parameter))
                {
                    totalPermition = Convert.ToInt32(configVenta.defaultValue);
                }
                else
                {
                    totalPermition = Convert.ToInt32(configVenta.parameter);

                }
                // Negated so that AddDays moves into the past. With 7 the result is now minus 7
                // days, and the time of day is kept.
                totalPermition = totalPermition * -1;
                var dueDateInitial = DateTime.Now;
                dueDateInitial = dueDateInitial.AddDays(totalPermition);
                return dueDateInitial;
            }
        }

        /// <summary>
        /// True when the booklet number in the active CCI07 config row for the logged-in user's
        /// tenant exists in genTalonario for that tenant. Any exception, including a failure to
        /// read the log or config, yields false.
        /// </summary>
        public bool Talonario()
        {
            try
            {
                using (DataAcces db = new DataAcces())
                {
                    UserLog userConnected = db.GetLog();
                    List<vw_Config> configuracion = db.GetConfig(userConnected.tenantId);
                    // The config list is filtered in memory, and the first active CCI07 parameter
                    // is used as the booklet number.
                    var ParameterNumTalonariotalonario = configuracion.Where(a => a.code.Equals("CCI07") && a.tenantId == userConnected.tenantId && a.active == true).Select(a => a.parameter).FirstOrDefault();
                    var talonario = db.Get<genTalonario>(a => a.numeroTalonario.Equals(ParameterNumTalonariotalonario) && a.tenantId == userConnected.tenantId);

                    if (talonario == null)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Returns the device position, or a default-constructed Position when permission is not
		/// granted. Any exception is sent to App Center and the empty Position is still returned.
		/// That includes a failure of the position request, which is given only 100 ms.
		/// </summary>
		public async Task<Position> PosicionActual()
        {
            var position = new Position();
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (status == PermissionStatus.Granted)
                {
                    position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromMilliseconds(100));
                }
                else
                {
                    // BeginInvokeOnMainThread queues AskPermission and returns at once. The
                    // re-check below therefore does not wait for the user's answer and only sees a
                    // grant that is already in effect.
                    Device.BeginInvokeOnMainThread(AskPermission);
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                    if (status == PermissionStatus.Granted)
                    {
                        position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromMilliseconds(100));
                    }
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            return position;
        }

        /// <summary>
        /// Runs on the main thread. It returns early when location is already granted and otherwise
        /// requests it. The request result is discarded, and only exceptions from the request
        /// itself are caught and tracked.
        /// </summary>
        async void AskPermission()
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
            if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                return;
            }
            try
            {
                var requestPermission = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// True when the rep has at least one active route, with an active rep and account, for
        /// today's weekday and the current week count. visitDateTime is compared with
        /// DayOfWeek.ToString(), so stored values must use English names such as "Tuesday".
        /// </summary>
        public bool RouteToDay(int accountRepId, int tenantId)
        {
            CalculateCalendar cc = new CalculateCalendar();
            var date = DateTime.Now.DayOfWeek.ToString();
            var semanas = cc.WeeksInMonth();
            // A zero week count is treated as 1, so such rows still match routes whose frecuencia
            // is 1.
            if (semanas == 0) semanas = 1;
            using (DataAcces db = new DataAcces())
            {
                var vwRoute = db.GetList<vw_Routes>(a => a.accountRepId == accountRepId && a.tenantId == tenantId && a.accountRepActive == true && a.accountactive == true && a.routeactive == true && a.visitDateTime.Equals(date) && a.frecuencia == semanas);

                if (vwRoute.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Replaces each character of normal with the character at the same index in conTilde. The
        /// two strings must stay the same length and aligned, because the loop runs over conTilde's
        /// length. For example, "Ñandú 5°" becomes "Nandu 5 ", since ° maps to a space.
        /// </summary>
        public string simbolos(string texto)
        {
            string normal = "áàäéèëíìïóòöúùuñÑÁÀÄÉÈËÍÌÏÓÒÖÚÙÜçÇ°";
            string conTilde = "aaaeeeiiiooouuunNAAAEEEIIIOOOUUUcC ";
            for (int i = 0; i < conTilde.Length; i++)
            {
                String or = normal.Substring(i, 1);
                String de = conTilde.Substring(i, 1);
                texto = texto.Replace(or, de);
            }
            return texto;
        }

        public int ShoppingCarItem(System.Collections.ObjectModel.ObservableCollection<Orden> listProduct)
        {
            // Counts cart rows with both a positive quantity and a positive total. A row with
            // quantity 2 and total 0 is not counted.
            return listProduct.Where(c => c.cantidad > 0 && c.totalAmount > 0).Count();
        }

        /// <summary>
        /// Steps a row's quantity down by one and recomputes its amount and promotions. A row
        /// already at zero has its totals and promotion text cleared instead. Any exception is
        /// tracked, and the row keeps whatever fields were already updated.
        /// </summary>
        public void MinusList(Orden orden)
        {
            try
            {
                CalculateAmount ca = new CalculateAmount();
                if (orden.cantidad == 0)
                {
                    orden.minus = "minusGray";
                    orden.plus = "plusGray";
                    orden.totalAmount = 0;
                    orden.prom = 0;
                    orden.totalProm = 0;
                    orden.promString = "";
                    orden.totalPromString = "";
                    orden.promDescription = "";
                }
                else
                {
                    orden.cantidad--;
                    // Clamps a quantity that was already negative before the decrement. For
                    // example, -1 goes to -2 and is then set to 0.
                    orden.cantidad = orden.cantidad < 0 ? 0 : orden.cantidad;

                    // The base amount is computed first. offer and the coupon calls then adjust
                    // the row from that base.
                    orden.totalAmount = ca.retorno(orden);

                    // Bullet-point rows reapply the offer and both coupon kinds with the stored
                    // cupon_code. Unlike PlusList, no prompt is shown here.
                    if (orden.bulletPoint)
                    {
                        orden.promDescription = "";
                        ca.offer(orden);
                        ca.cuponDes(orden, orden.cupon_code);
                        ca.cuponBon(orden, orden.cupon_code);

                        if (orden.cantidad == 0)
                        {
                            orden.minus = "minusGray";
                            orden.plus = "plusGray";
                            orden.promString = "";
                            orden.totalPromString = "";
                        }
                    }
                    else
                    {
                        orden.promString = "";
                        orden.totalPromString = "";
                        if (orden.cantidad == 0)
                        {
                            orden.minus = "minusGray";
                            orden.plus = "plusGray";
                        }
                    }
                }
                // In stock only when the quantity is below existencias and existencias is
                // non-zero. With existencias 5, quantity 4 is in stock and 5 is out. With
                // existencias 0, the row is always out of stock.
                if (orden.cantidad < orden.existencias && orden.existencias != 0)
                {
                    orden.outStocklb = false;
                    orden.inStocklb = true;
                }
                else
                {
                    orden.outStocklb = true;
                    orden.inStocklb = false;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Steps the quantity up by one, then updates the stock flags and recomputes the amount.
        /// For bullet-point rows with a CUPONDES or CUPONBON promotion that is not yet active, it
        /// may prompt for the coupon code. There is no try block, so codePromotion and cupon_code
        /// must be non-null and any exception reaches the caller.
        /// </summary>
        public async Task PlusList(Orden orden)
        {
            orden.cantidad++;

            CalculateAmount ca = new CalculateAmount();

            if (orden.cantidad < orden.existencias && orden.existencias != 0)
            {
                orden.outStocklb = false;
                orden.inStocklb = true;
            }
            else
            {
                orden.outStocklb = true;
                orden.inStocklb = false;
            }

            if (orden.bulletPoint)
            {
                orden.totalAmount = ca.retorno(orden);
                ca.offer(orden);

                #region cupon descuento
                if (orden.codePromotion.Equals("CUPONDES"))
                {
                    if (!orden.cupon_active)
                    {
                        // The counter limits the prompt to the first two increments while the
                        // coupon is inactive. Counter 0 prompts, 1 prompts, and 2 or more stays
                        // silent.
                        if (orden.cantidadMostrarCuponDesc < 2)
                        {
                            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
                            {
                                Title = traslade.GetTrasladeText("EnterCouponDiscountPromotion"),
                                Text = "",
                                OkText = traslade.GetTrasladeText("Accept"),
                                CancelText = traslade.GetTrasladeText("Cancel")
                            });
                            // Only an exact, case-sensitive match with the row's stored cupon_code
                            // activates the coupon. It is then applied with the entered text.
                            if (orden.cupon_code.Equals(result.Text))
                            {
                                await UserDialogs.Instance.AlertAsync(new AlertConfig
                                {
                                    Title = traslade.GetTrasladeText("MessageTitle"),
                                    Message = traslade.GetTrasladeText("ActivePromocionMessage"),
                                    OkText = traslade.GetTrasladeText("Accept")
                                });
                                orden.cupon_active = true;
                                ca.cuponDes(orden, result.Text);
                            }
                            else if (orden.cupon_code.Equals("") && result.Ok)
                            {
                                // Reached only when the stored code is empty and the user pressed
                                // OK with non-empty text. A wrong entry against a non-empty stored
                                // code changes nothing apart from the counter.
                                await UserDialogs.Instance.AlertAsync(new AlertConfig
                                {
                                    Title = traslade.GetTrasladeText("MessageTitle"),
                                    Message = traslade.GetTrasladeText("WrongCouponCode"),
                                    OkText = traslade.GetTrasladeText("Accept")
                                });
                                orden.totalAmount = ca.retorno(orden);
                                orden.promString = "";
                                orden.totalPromString = "";
                                // Clearing codePromotion makes later calls skip both coupon
                                // branches, so the row stops prompting.
                                orden.codePromotion = "";
                                orden.isPromotion = false;
                            }
                            result = null;
                        }
                        // Incremented whether or not a prompt was shown, as long as the coupon is
                        // still inactive.
                        orden.cantidadMostrarCuponDesc++;
                    }
                    else
                    {
                        // An active coupon is reapplied on every increment so that it follows the
                        // new quantity.
                        ca.cuponDes(orden, orden.cupon_code);
                    }
                }
                #endregion

                #region cupon bonificacion
                else if (orden.codePromotion.Equals("CUPONBON"))
                {
                    if (!orden.cupon_active)
                    {
                        if (orden.cantidadMostrarCuponBon < 2)
                        {
                            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
                            {
                                Title = traslade.GetTrasladeText("EnterCouponBonusPromotion"),
                                Text = "",
                                OkText = traslade.GetTrasladeText("Accept"),
                                CancelText = traslade.GetTrasladeText("Cancel")
                            });
                            // Any entry that differs from the stored code clears the promotion
                            // here, whether or not OK was pressed. The discount branch above
                            // handles a wrong entry differently.
                            if (orden.cupon_code.Equals(result.Text))
                            {
                                await UserDialogs.Instance.AlertAsync(new AlertConfig
                                {
                                    Title = traslade.GetTrasladeText("MessageTitle"),
                                    Message = traslade.GetTrasladeText("ActivePromocionMessage"),
                                    OkText = traslade.GetTrasladeText("Accept")
                                });
                                orden.cupon_active = true;
                                ca.cuponBon(orden, result.Text);
                            }
                            else
                            {
                                orden.promString = "";
                                orden.totalPromString = "";
                                orden.codePromotion = "";
                                orden.isPromotion = false;

                                await UserDialogs.Instance.AlertAsync(new AlertConfig
                                {
                                    Title = traslade.GetTrasladeText("MessageTitle"),
                                    Message = traslade.GetTrasladeText("WrongCouponCode"),
                                    OkText = traslade.GetTrasladeText("Accept")
                                });
                            }
                            result = null;
                        }
                        orden.cantidadMostrarCuponBon++;
                    }
                    else
                    {
                        ca.cuponBon(orden, orden.cupon_code);
                    }
                }
                #endregion
            }
            else
            {
                // Rows without a bullet point only get the base amount, and any promotion display
                // is cleared.
                orden.totalAmount = ca.retorno(orden);
                orden.promString = "";
                orden.totalPromString = "";
                orden.isPromotion = false;
            }
            // After any increment both buttons take the active icon names, even when the row is
            // now out of stock.
            orden.minus = "minus";
            orden.plus = "plus";
        }

        /// <summary>
        /// Settles a row whose quantity is already set. A negative quantity is raised to 0, then
        /// the icon names and stock flags are set from the quantity. For bullet-point rows it
        /// resets promDescription and promType, recomputes the amount and offer, and runs the same
        /// two-prompt coupon flow as PlusList. Failed codes here alert only and never clear the
        /// promotion.
        /// </summary>
        public async Task CompleteList(Orden orden)
        {
            CalculateAmount ca = new CalculateAmount();
            if (orden.cantidad < 0)
            {
                orden.cantidad = 0;
                orden.minus = "minusGray";
                orden.plus = "plusGray";
            }
            else if (orden.cantidad == 0)
            {
                orden.minus = "minusGray";
                orden.plus = "plusGray";
            }
            else
            {
                orden.minus = "minus";
                orden.plus = "plus";
            }

            if (orden.cantidad < orden.existencias && orden.existencias != 0)
            {
                orden.outStocklb = false;
                orden.inStocklb = true;
            }
            else
            {
                orden.outStocklb = true;
                orden.inStocklb = false;
            }

            if (orden.bulletPoint)
            {
                orden.promDescription = "";
                orden.promType = 0;
                // promType is reset before offer runs, so the offer can set it again from the
                // current quantity.
                orden.totalAmount = ca.retorno(orden);
                ca.offer(orden);

                #region cupon descuento
                if (orden.codePromotion.Equals("CUPONDES"))
                {
                    if (!orden.cupon_active)
                    {
                        if (orden.cantidadMostrarCuponDesc < 2)
                        {
                            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
                            {
                                Title = traslade.GetTrasladeText("EnterCouponDiscountPromotion"),
                                Text = "",
                                OkText = traslade.GetTrasladeText("Accept"),
                                CancelText = traslade.GetTrasladeText("Cancel")
                            });

                            if (orden.cupon_code.Equals(result.Text))
                            {
                                await UserDialogs.Instance.AlertAsync(new AlertConfig
                                {
                                    Title = traslade.GetTrasladeText("MessageTitle"),
                                    Message = traslade.GetTrasladeText("ActivePromocionMessage"),
                                    OkText = traslade.GetTrasladeText("Accept")
                                });
                                orden.cupon_active = true;
                                ca.cuponDes(orden, result.Text);
                            }
                            else if (orden.cupon_code.Equals("") && result.Ok)
                            {
                                // As in PlusList, this shows only when the stored code is empty
                                // and OK was pressed with other text. The promotion fields are
                                // left intact here.
                                await UserDialogs.Instance.AlertAsync(new AlertConfig
                                {
                                    Title = traslade.GetTrasladeText("MessageTitle"),
                                    Message = traslade.GetTrasladeText("WrongCouponCode"),
                                    OkText = traslade.GetTrasladeText("Accept")
                                });
                            }
                            result = null;
                        }
                        orden.cantidadMostrarCuponDesc++;
                    }
                    else
                    {
                        ca.cuponDes(orden, orden.cupon_code);
                    }
                }
                #endregion

                #region cupon bonificacion
                else if (orden.codePromotion.Equals("CUPONBON"))
                {
                    if (!orden.cupon_active)
                    {
                        if (orden.cantidadMostrarCuponBon < 2)
                        {
                            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
                            {
                                Title = traslade.GetTrasladeText("EnterCouponBonusPromotion"),
                                Text = "",
                                OkText = traslade.GetTrasladeText("Accept"),
                                CancelText = traslade.GetTrasladeText("Cancel")
                            });
                            if (orden.cupon_code.Equals(result.Text))
                            {
                                await UserDialogs.Instance.AlertAsync(new AlertConfig
                                {
                                    Title = traslade.GetTrasladeText("MessageTitle"),
                                    Message = traslade.GetTrasladeText("ActivePromocionMessage"),
                                    OkText = traslade.GetTrasladeText("Accept")
                                });
                                orden.cupon_active = true;
                                ca.cuponBon(orden, result.Text);
                            }
                            else
                            {
                                // A wrong bonus code only shows an alert. Unlike PlusList,
                                // codePromotion stays set, so a later call can prompt again while
                                // the counter is below 2.
                                await UserDialogs.Instance.AlertAsync(new AlertConfig
                                {
                                    Title = traslade.GetTrasladeText("MessageTitle"),
                                    Message = traslade.GetTrasladeText("WrongCouponCode"),
                                    OkText = traslade.GetTrasladeText("Accept")
                                });
                            }
                            result = null;
                        }
                        orden.cantidadMostrarCuponBon++;
                    }
                    else
                    {
                        ca.cuponBon(orden, orden.cupon_code);
                    }
                }
                #endregion
            }
            else
            {
                // Rows without a bullet point are only recomputed. Their promotion strings are not
                // cleared here.
                orden.totalAmount = ca.retorno(orden);
            }
        }

		/// <summary>
		/// Uses the caller's DataAcces and does not dispose it. The tenant comes from
		/// Constants.tenantData, not from the logged-in user. Returns true only when an active row
		/// exists and its parameter is exactly "1", so a missing row, "0" or " 1" all give false.
		/// </summary>
		public bool IsShowElement(DataAcces db, string code)
		{
			var config = db.Get<vw_Config>(a => a.tenantId == Constants.tenantData && a.code.Equals(code) && a.active == true);

			var showElement = false;

			if (config != null)
				showElement = config.parameter == "1";

			return showElement;
		}

		/// <summary>
		/// Converts the active row's parameter to T with Convert.ChangeType. For example, "15" with
		/// T as int gives 15. A missing row gives default(T), such as 0 or null. A parameter that
		/// cannot be converted throws to the caller.
		/// </summary>
		public T GetConfigValue<T>(DataAcces db, string code)
		{
			var config = db.Get<vw_Config>(a => a.tenantId == Constants.tenantData && a.code.Equals(code) && a.active == true);

			if (config != null)
				return (T)Convert.ChangeType(config.parameter, typeof(T));

			return default(T);
		}

		/// <summary>
		/// Returns true when storage is already granted. Otherwise it requests storage and returns
		/// true for any non-null result, whatever status that result holds. Exceptions are tracked
		/// and give false.
		/// </summary>
		public async Task<bool> PermisonStorage()
		{
			try
			{
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                if (status == PermissionStatus.Granted)
                {
                    return true;
                }

                // RequestPermissionsAsync returns a map from permission to status. Only its
                // null-ness is checked below, not the storage entry itself.
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                if (results == null)
                {
                    return false;
                }

                return true;
			}
			catch (Exception e)
			{
                Crashes.TrackError(e);
                return false;
			}
		}
	}
}
