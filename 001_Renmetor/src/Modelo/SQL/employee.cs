/*
 * Holds one employee: type, number, the contact id, an optional manager id, hire and release
 * dates, a document number, an image string and audit fields. Like ContactPhone, it has no
 * BaseModel base.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class employee
    {
        //---- clave primaria
        public int employeeId { get; set; }

        // propiedades
        public int employeeTypeId { get; set; }
        public string employeeNumber { get; set; }
        public int contactId { get; set; }
        public int? managerId { get; set; }
        public DateTime? dateHire { get; set; }
        public DateTime? dateRelease { get; set; }
        public string docNumber { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        /// <summary>
        /// image is a plain string. This class neither loads nor encodes it.
        /// </summary>
        public string image { get; set; }
    }
}
