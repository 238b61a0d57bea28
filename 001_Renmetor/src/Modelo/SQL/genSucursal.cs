/*
 * Holds one branch with name, code, address, phone and image link, plus coordinates stored as
 * text, a primary flag and a distancia double that no code here computes.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class genSucursal : BaseModel
    {
        public int genSucursalId { get; set; }
        public string genSucursalName { get; set; }
        public string codigoSucursal { get; set; }
        public string direccion { get; set; }
        /// <summary>
        /// longitud and latitud are strings, so they must be parsed before any arithmetic alongside
        /// distancia.
        /// </summary>
        public string longitud { get; set; }
        public string latitud { get; set; }
        public int? tenantId { get; set; }
        public bool? active { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public double distancia { get; set; }
        public bool primary { get; set; }
        public string telefono { get; set; }
        public string urlImagen { get; set; }
    }
}
