/*
 * Turns raw records and strings into display-ready objects and answers simple queries for the UI.
 * Fill_Cliente maps a clienteModel into a Cliente, decoding its base64 image or falling back to a
 * placeholder in variablesGlobal. convertToImage and convertToImageProfile accept either an
 * absolute URL or base64 text, and on any failure report the exception to App Center Crashes and
 * return a placeholder image. isPendingInvoices reads the stored balance for an account through
 * DataAcces, and the two search methods filter product lists by a free-text term.
 */
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using Plugin.Geolocator.Abstractions;
using Plugin.Settings;
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.Modelo.SQL.Payments;
using Renmetor.ModelView;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Auth;
using Xamarin.Forms;

namespace Renmetor.Helpers
{
    public partial class FillObject
    {
        /// <summary>
        /// Builds the result one character at a time, upper-casing index 0 and lower-casing the
        /// rest with the current culture, so "hELLO wORLD" becomes "Hello world"; an empty string
        /// returns "", and a null argument throws when Length is read.
        /// </summary>
        public string FirstCharToUpper(string stringChange)
        {
            var result = "";


            for (int i = 0; i < stringChange.Length; i++)
            {
                if (i == 0)
                {
                    result += stringChange[i].ToString().ToUpper();
                }
                else
                {
                    result += stringChange[i].ToString().ToLower();
                }
            }



            return result;
        }

        /// <summary>
        /// Unlike convertToImage, nothing here catches a FormatException from malformed base64 in
        /// customer.image; it propagates to the caller.
        /// </summary>
        public Cliente Fill_Cliente(clienteModel customer)
        {
            ImageSource sourceImage;
            if (customer.image != null)
            {
                var image = customer.image;
                byte[] imageBytes = Convert.FromBase64String(image);
                // The bytes are decoded once, but the lambda creates a fresh MemoryStream each
                // time the ImageSource is read, so the image can be loaded more than once.
                sourceImage = ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
            else
            {
                var image = variablesGlobal.notImage;
                byte[] imageBytes = Convert.FromBase64String(image);
                sourceImage = ImageSource.FromStream(() => new MemoryStream(imageBytes));

            }
            // Id and creditLine are stored as text on Cliente while codigo keeps Id as a number;
            // name is copied into both contact and name.
            return new Cliente()
            {
                Id = customer.Id.ToString(),
                tenantId = customer.tenantId,
                accountNumber = customer.accountNumber,
                CompanyName = customer.companyName,
                creditLine = customer.creditLine.ToString(),
                codigo = Convert.ToInt32(customer.Id),
                credito = customer.creditoDisponible,
                addressLine = customer.addressLine,
                company2 = customer.companyName2,
                phone = customer.number,
                phone2 = customer.number2,
                contact = customer.name,
                mail = customer.email,
                mail2 = customer.emailAlt,
                lastAmount = Convert.ToString(customer.amountLastOrder),
                accountId = customer.accountId,
                image = sourceImage,
                accountCategoryId = customer.accountCategoryId,
                montoMinimoEnOrden = customer.montoMinimoEnOrden,
                contactId = customer.contactId,
                external_accountId = customer.external_accountId,
                name = customer.name,
                lastName = customer.lastName,
                datebirthday = customer.datebirthday,
            };
        }


        /// <summary>
        /// A string that parses as an absolute URI is loaded remotely; anything else is treated as
        /// base64.
        /// </summary>
        public ImageSource convertToImage(string base64)
        {
            try
            {
                if (Uri.IsWellFormedUriString(base64, UriKind.Absolute))
                {
                    return ImageSource.FromUri(new Uri(base64));
                }
                else
                {
                    // A null argument fails the URI test and throws here, so it also ends in the
                    // catch block and yields the placeholder.
                    byte[] imageBytes = Convert.FromBase64String(base64);
                    return ImageSource.FromStream(() => new MemoryStream(imageBytes));
                }
            }
            catch
            (Exception e)
            {
                var image = variablesGlobal.notImage;
                byte[] imageBytes = Convert.FromBase64String(image);
                var sourceImage = ImageSource.FromStream(() => new MemoryStream(imageBytes));

                // añadido para saber si hay errores en la conferencia de imagen
                Crashes.TrackError(e);
                // The placeholder is returned instead of rethrowing, so callers always receive an
                // ImageSource.
                return sourceImage;
            }
        }
        /// <summary>
        /// Same flow as convertToImage, but the fallback is the profile placeholder
        /// variablesGlobal.NoImagenProfile.
        /// </summary>
        public ImageSource convertToImageProfile(string base64)
        {
            try
            {
                if (Uri.IsWellFormedUriString(base64, UriKind.Absolute))
                {
                    return ImageSource.FromUri(new Uri(base64));
                }
                else
                {
                    byte[] imageBytes = Convert.FromBase64String(base64);
                    return ImageSource.FromStream(() => new MemoryStream(imageBytes));
                }
            }
            catch
            (Exception e)
            {
                var image = variablesGlobal.NoImagenProfile;
                byte[] imageBytes = Convert.FromBase64String(image);
                var sourceImage = ImageSource.FromStream(() => new MemoryStream(imageBytes));

                // añadido para saber si hay errores en la conferencia de imagen
                Crashes.TrackError(e);

                return sourceImage;
            }
        }



        /// <summary>
        /// Returns true only when a balance row exists and SaldoActual is above zero; a missing
        /// row, a zero balance or a negative balance all give false.
        /// </summary>
        public bool isPendingInvoices(int accountId)
        {
            cxcSaldos response = new cxcSaldos();
            // The connection is disposed as soon as the row is read, before the balance is
            // checked.
            using (DataAcces dbConn = new DataAcces())
            {
                response = dbConn.SelectSaldos(accountId);
            }
            if (response == null)
            {
                return false;
            }
            else
            {
                return response.SaldoActual > 0;
            }
        }
        /// <summary>
        /// Matches the term case-insensitively as a substring of the name or of any non-null code,
        /// brand, list price, department, family, line or subline field. The result is deferred, so
        /// it is evaluated on enumeration against the collection's contents at that time. An empty
        /// term matches every item, and an item with a null name throws during enumeration.
        /// </summary>
        public IEnumerable<Orden> SearchItem(ObservableCollection<Orden> listProduct, string producto)
        {

            // listPrice is not upper-cased, so it is compared with the upper-cased term as stored.
            return listProduct.Where(c => c.name.ToUpper().Contains(producto.ToUpper()) ||
                                (c.code != null && c.code.ToUpper().Contains(producto.ToUpper())) ||
                                (c.brand != null && c.brand.ToUpper().Contains(producto.ToUpper())) ||
                                (c.listPrice != null && c.listPrice.Contains(producto.ToUpper()))
                                || (c.Departamento != null && c.Departamento.ToUpper().Contains(producto.ToUpper())) ||
                                (c.Familia != null && c.Familia.ToUpper().Contains(producto.ToUpper())) ||
                                (c.Linea != null && c.Linea.ToUpper().Contains(producto.ToUpper())) ||
                                (c.SubLinea != null && c.SubLinea.ToUpper().Contains(producto.ToUpper())));
        }
        /// <summary>
        /// Applies the same field matching as SearchItem, but keeps only items whose isWishList
        /// equals true.
        /// </summary>
        public IEnumerable<Orden> SearchItemWhishList(ObservableCollection<Orden> listProduct, string producto)
        {
            return listProduct.Where(c => (c.name.ToUpper().Contains(producto.ToUpper()) ||
                               (c.code != null && c.code.ToUpper().Contains(producto.ToUpper())) ||
                               (c.brand != null && c.brand.ToUpper().Contains(producto.ToUpper())) ||
                               (c.listPrice != null && c.listPrice.Contains(producto.ToUpper()))
                               || (c.Departamento != null && c.Departamento.ToUpper().Contains(producto.ToUpper())) ||
                               (c.Familia != null && c.Familia.ToUpper().Contains(producto.ToUpper())) ||
                               (c.Linea != null && c.Linea.ToUpper().Contains(producto.ToUpper())) ||
                               (c.SubLinea != null && c.SubLinea.ToUpper().Contains(producto.ToUpper()))) && (c.isWishList == true));
        }
        /// <summary>
        /// The return value is the only outcome the method reports; callers do not receive an
        /// exception.
        /// </summary>
        public bool Print(DataAcces db, Cliente Client, string stringSymbol = null, bool isOrder = true, ObservableCollection<Orden> ProductList = null, int Linea = 0, decimal Cantidad = 1, UserLog userConnected = null, orderHeader order = null, invoicesHeader invoice = null)
        {
            try
            {


                return true;
            }
            catch (Exception e)
            {
                // Any exception is sent to App Center Crashes and turned into false.
                Crashes.TrackError(e);
                return false;

            }
        }
    }
}
