/*
 * Stores one phone number of a contact with type, tenant and audit fields. SQLite.Net uses the
 * attributed property as the primary key and assigns it on insert, so that key stays apart from
 * contactPhoneId, a plain int that nothing here fills.
 */
using SQLite.Net.Attributes;
using System;

namespace Renmetor.Modelo.SQL
{
    public class ContactPhone
    {
        // identificador
        [PrimaryKey, AutoIncrement]
        public int IDContactPhoneSqlite { get; set; }


        //propiedades
        public int contactPhoneId { get; set; }
        public int contactPhoneTypeId { get; set; }
        public int contactId { get; set; }
        public string number { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
    }
}
