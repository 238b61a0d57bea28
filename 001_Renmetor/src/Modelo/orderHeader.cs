using System;

namespace Renmetor.Modelo
{
    /// <summary>
    /// An order of the customer, as the server keeps it and the local table stores it.
    /// </summary>
    public class orderHeader : BaseModel
    {
        public int orderHeaderId { get; set; }
        public string orderNumber { get; set; }
        public int accountId { get; set; }
        public int tenantId { get; set; }
        public int orderStatusId { get; set; }
        public int orderTypeId { get; set; }
        public int? warehouseId { get; set; }
        public string id_customer { get; set; }
        public string contactName { get; set; }
        public string addressLine { get; set; }
        public string memo { get; set; }
        public string refNumber { get; set; }
        public string customerPO { get; set; }
        public string CardType { get; set; }
        public string correo { get; set; }
        public int? itemPromotionId { get; set; }
        public string itemPromotionTypecode { get; set; }
        public decimal? discountAmount { get; set; }
        public decimal? shippingAmount { get; set; }
        public DateTime insertDateTime { get; set; }
        public string FechaCreacion { get; set; }
        public bool sincro { get; set; }
        public DateTime orderDate { get; set; }
        public bool IsSelected { get; set; }
    }
}
