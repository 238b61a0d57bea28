using Renmetor.Modelo;
using System.Collections.Generic;

namespace Renmetor.ModelView.Integrations
{
    /// <summary>
    /// Invoice sent to the accounting system. Property names stay in snake case to match the keys
    /// it reads. fecha_hora is plain text, so its format is whatever the caller writes; nothing
    /// here converts a DateTime.
    /// </summary>
    public class Post_Invoice
    {


        /// <summary>
        /// Codigo del cliente ( cod_cliente ). Obligatorio.
        /// </summary>
        public string codigo_cliente { get; set; }

        /// <summary>
        /// Número de la orden de compra del cliente.
        /// </summary>
        public string orden_compra { get; set; }

        /// <summary>
        /// Fecha y hora de la factura.
        /// </summary>
        public string fecha_hora { get; set; }

        /// <summary>
        /// Notas o comentarios en el pedido.
        /// </summary>
        public string notas { get; set; }

        /// <summary>
        /// Número de cedula del cliente.
        /// </summary>
        public string cedula { get; set; }

        /// <summary>
        /// Tipo de la cedula: FIS, JUR.
        /// </summary>
        public string tipo_cedula { get; set; }

        /// <summary>
        /// correo del cliente
        /// </summary>
        public string email { get; set; }


        /// <summary>
        /// nombre del cliente
        /// </summary>
        public string nombre_cliente { get; set; }

        /// <summary>
        /// Cargo por envio.
        /// </summary>
        public decimal cargo_envio { get; set; }

        /// <summary>
        /// Detalles de los articulos a facturar
        /// </summary>
        public List<ListDetailInvoice> detalles { get; set; }
    }

    /// <summary>
    /// Example: precio_sin_iva 10 with cantidad 3 gives precio_iva 30, since that field holds the
    /// pre-tax unit price times the quantity. With porcentaje_descuento 10 on that line,
    /// monto_descuento is 3, because the discount amount covers the whole quantity. All money and
    /// rate fields are decimals and default to 0.
    /// </summary>
    public class ListDetailInvoice
    {
        /// <summary>
        /// Codigo de articulo (cod_articulo) Obligatorio.
        /// </summary>
        public string codigo_articulo { set; get; }

        /// <summary>
        /// Cantidad de articulos.
        /// </summary>
        public decimal cantidad { set; get; }

        /// <summary>
        /// Notas. Si se utilizan en el cuerpo del pedido en el ERP vendrá a null o vacío. Si se especifican irán asociadas a la línea del artículo.
        /// </summary>
        public string notas { set; get; }

        /// <summary>
        /// Permitir envío parcial: T = Si; F = No.
        /// </summary>
        public string envio_parcial { set; get; }

        /// <summary>
        /// Precio unitario antes de impuestos.
        /// </summary>
        public decimal precio_sin_iva { set; get; }

        /// <summary>
        /// Monto de los impuestos.
        /// </summary>
        public decimal monto_iva { set; get; }

        /// <summary>
        /// Porcentaje de los impuestos.
        /// </summary>
        public decimal porcentaje_iva { set; get; }

        /// <summary>
        /// Código de la tarifa/nomina del precio.
        /// </summary>
        public string codigo_tarifa { set; get; }

        /// <summary>
        /// Código del impuesto asociado al artículo
        /// </summary>
        public string cod_impuesto { set; get; }

        /// <summary>
        /// Precio unitario por el articulo antes de IVA multiplicado por la cantidad
        /// </summary>
        public decimal precio_iva { set; get; }

        /// <summary>
        /// Porcentaje de descuento
        /// </summary>
        public decimal porcentaje_descuento { set; get; }

        /// <summary>
        /// Monto de descuento por la cantidad
        /// </summary>
        public decimal monto_descuento { set; get; }

        /// <summary>
        /// Código de bonificación aplicada al detalle
        /// </summary>
        public string bonificacion { set; get; }
    }
}
