/*
 * Holds one catalogue row that flattens a four-level category chain into a single record:
 * Departamento, Familia, Linea and SubLinea each come with their own id, name and prefix, all
 * under one genCatalogoId and tenantId, plus an image, a priority and a popularity flag.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class vw_Catalogo: BaseModel
    {
        public int tenantId { get; set; }
        public int genCatalogoId { get; set; }
        public string Catalogo { get; set; }
        public int genDepartamentoId { get; set; }
        public string Departamento { get; set; }
        public string PrefijoDepartamento { get; set; }
        public int genFamiliaId { get; set; }
        public string Familia { get; set; }
        public string PrefijoFamilia { get; set; }
        public int genLineaId { get; set; }
        public string Linea { get; set; }
        public string PrefijoLinea { get; set; }
        public int genSubLineaId { get; set; }
        public string SubLinea { get; set; }
        public string PrefijoSubLinea { get; set; }
        public string imagenDepartamento { get; set; }
        public int? updateById { get; set; }
        public int? createById { get; set; }
        public DateTime? insertDateTime { get; set; }
        public DateTime? modifyDateTime { get; set; }
        /// <summary>
        /// Each level has its own nullable active flag, so null is a third state beside true and
        /// false; a test written as activeLinea == true treats null the same as false.
        /// </summary>
        public Boolean? activeDepartamento { get; set; }
        public Boolean? activeFamilia { get; set; }
        public Boolean? activeLinea { get; set; }
        public Boolean? activeSubLinea { get; set; }
        public Boolean? isPopular { get; set; }
        public string URLImagen { get; set; }
        public int? priority { get; set; }
        public string view_items { get; set; }
    }
}
