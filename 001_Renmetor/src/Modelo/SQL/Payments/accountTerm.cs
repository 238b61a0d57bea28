/*
 * Holds one account term row as plain properties: a code and name, a day count in nDays, an active
 * flag, the owning tenantId and creation and change audit fields.
 */
using System;

namespace Renmetor.Modelo.SQL.Payments
{
   public class accountTerm : BaseModel
    {
        public int accountTermId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public int nDays { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
    }
}
