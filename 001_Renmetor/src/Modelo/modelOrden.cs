/*
 * ordenModel is a flat catalog row for one item, covering pricing, stock, unit of measure,
 * department, tax codes and product hierarchy. The ModelView classes group order headers and order
 * detail lines for a client's order history.
 */
using System.Collections.Generic;
using Renmetor.Modelo;

namespace Renmetor.Modelo
{
    #region Model Ordenes
    public class ordenModel:BaseModel
    {
        public int itemId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Not nullable, so an unset list price reads as 0, while minPrice stays null when absent.
        /// </summary>
        public decimal listPrice  { get; set; }
        /// <summary>
        /// The nullable stock fields separate "not reported" (null) from zero stock.
        /// </summary>
        public decimal? inStock  { get; set; }
        public decimal? inOrder { get; set; }
        public decimal? reOrderAmount { get; set; }
        public bool? keepInventory { get; set; }
        public string UMcode { get; set; }
        public string notes { get; set; }
        public int tenantId { get; set; }
        /// <summary>
        /// New items start active unless the caller sets otherwise.
        /// </summary>
        public bool active { get; set; } = true;
        public int genCatalogoId { get; set; }
        public string imageDefault { get; set; }

        public string UrlImage { get; set; }

        public int defaultImageId { get; set; }

        public string upcCode { get; set; }

        public string brand { get; set; }

        public string modelo { get; set; }

        public string baseUmName { get; set; }

        public bool allowSale { get; set; }

        public int baseItemUMId { get; set; }

        public decimal? Existencia { get; set; }

        public decimal? Reserva { get; set; }

        public decimal? baseUmSize { get; set; }

        public string itemExternalId { get; set; }

        public decimal? minPrice { get; set; }

        public decimal unitPrice { get; set; }

        public bool activeDepartamento { get; set; }

        public int DepartamentoId { get; set; }

        public string Departamento { get; set; }

        public int priority { get; set; }

        public bool? allowItemUM { get; set; }

        public decimal? AmountIva { get; set; }

        public string TariffCode { get; set; }

        public string TaxesCode { get; set; }

        public string Familia { get; set; }

        public string Linea { get; set; }

        public string SubLinea { get; set; }

        public string view_items { get; set; }
    }

    #endregion
}

namespace Renmetor.ModelView
{
    public class InfoOrdersClient
    {
        public List<ModelAllOrders> listOrdersClient { get; set; }
    }

    /// <summary>
    /// Headers and details sit in two separate lists; nothing in this class links a detail line to
    /// its header, so callers must do the pairing themselves.
    /// </summary>
    public class ModelAllOrders
    {
        public List<Renmetor.Modelo.orderHeader> header { get; set; }
        public List<Renmetor.Modelo.SQL.orderDetail> detail { get; set; }
    }

}
