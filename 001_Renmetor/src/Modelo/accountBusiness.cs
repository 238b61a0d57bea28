/*
 * Holds one row of the accountBusiness view as auto properties on a BaseModel subclass, with no
 * logic of its own. accountCategoryId and both billing coordinates are nullable, so consumers must
 * handle rows with no category or no location.
 */
using System;
using Messier16.Forms.Controls;
using Renmetor.Modelo.SQL;

namespace Renmetor.Modelo {
    /// <summary>
    /// Represents the data structure of the accountBusiness view.
    /// </summary>
    public class accountBusiness:BaseModel
    {
        public int accountId { get; set; }
        public System.Nullable<int> accountCategoryId { get; set; }
        public bool active { get; set; }
        public string accountNumber { get; set; }
        public string BillingAddressLine1 { get; set; }
        public string companyName { get; set; }
        public string contactemail { get; set; }
        public string number { get; set; }
        public string urlImagen { get; set; }
        public double? BillLatitude { get; set; }
        public double? BIlLongitude { get; set; }
        public int quantityPromotion { get; set; }
        public string categoryName { get; set; }
    }
}
