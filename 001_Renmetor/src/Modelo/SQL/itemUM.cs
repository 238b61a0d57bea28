/*
 * Holds one unit of measure with a name and a nullable decimal umsize, plus nullable active and
 * tenant fields and audit data. Nothing here converts between units.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class itemUM : BaseModel
    {

        //------ llave primaria
        public int itemUMId { get; set; }

        //------ propiedades 

        public string name { get; set; }
        public decimal? umsize { get; set; }

        public bool? active { get; set; }
        public int? tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }

    }
}
