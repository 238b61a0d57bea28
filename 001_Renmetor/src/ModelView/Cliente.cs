/*
 * A plain customer record with no logic of its own: screens read and set its properties directly,
 * and since it does not implement INotifyPropertyChanged, a bound view does not see changes made
 * after binding.
 */
using System;
using Xamarin.Forms;

namespace Renmetor.ModelView
{
    /// <summary>
    /// The customer as the screens show it (FillObject.Fill_Cliente fills it from clienteModel).
    /// </summary>
    public class Cliente
    {
        public string Id { get; set; }
        public int codigo { get; set; }
        public int tenantId { get; set; }
        public int accountId { get; set; }
        public int contactId { get; set; }
        /// <summary>
        /// Nullable, so a customer can lack a category; comparing null to an int yields false
        /// rather than throwing.
        /// </summary>
        public int? accountCategoryId { get; set; }
        public string accountNumber { get; set; }
        public string external_accountId { get; set; }
        public string CompanyName { get; set; }
        public string company2 { get; set; }
        public string name { get; set; }
        public string lastName { get; set; }
        public string contact { get; set; }
        public string addressLine { get; set; }
        public string phone { get; set; }
        public string phone2 { get; set; }
        public string mail { get; set; }
        public string mail2 { get; set; }
        /// <summary>
        /// Not nullable: a customer without a birthday keeps DateTime.MinValue.
        /// </summary>
        public DateTime datebirthday { get; set; }
        public string creditLine { get; set; }
        public decimal credito { get; set; }
        public string lastAmount { get; set; }
        /// <summary>
        /// Null means no minimum is set, which is distinct from a minimum of 0.
        /// </summary>
        public decimal? montoMinimoEnOrden { get; set; }
        public ImageSource image { get; set; }
        public bool makeOrder { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// Raw bytes, null until something assigns them.
        /// </summary>
        public byte[] firm { get; set; }
    }
}
