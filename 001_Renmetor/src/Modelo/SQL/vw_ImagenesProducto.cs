/*
 * Holds one row linking a product image to an item, repeating the item's code, UPC code, name and
 * list price beside the image name, its URL, the product photo field and an active flag.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class vw_ImagenesProducto: BaseModel
    {
        public int genArticulosgenImagenesProductoXrefId { get; set; }
        public int tenantId { get; set; }
        public int itemId { get; set; }
        public int genImagenesProductoId { get; set; }
        public string code { get; set; }
        public string upcCode { get; set; }
        public string name { get; set; }
        public decimal listPrice { get; set; }
        public string ImagenProducto { get; set; }
        public string URLImagen { get; set; }
        public Boolean active { get; set; }
        public string FotoProducto { get; set; }
    }
}
