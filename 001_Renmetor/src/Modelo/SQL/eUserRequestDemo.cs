/*
 * Keeps one demo request with name, company, email, phone, an employee count and free text in
 * observaciones. Unlike most classes here, it does not derive from BaseModel, and it sets no
 * defaults, so employees reads 0 until assigned.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class eUserRequestDemo
    {
        //---- clave primaria
        public int eUserRequestDemoId { get; set; }

        //---- propiedades
        public int tenantId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string company { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public int employees { get; set; }
        public string observaciones { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }

    }
}
