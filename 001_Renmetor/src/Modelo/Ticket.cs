/*
 * A BaseModel record of an insert time, a decimal total amount and a company name.
 */
using SQLite;
using System;

namespace Renmetor.Modelo
{
    public class Ticket:BaseModel
    {
        public DateTime insertDateTime { get; set; }
        public decimal totalAmount { get; set; }
        public string CompanyName { get; set; }
    }
}
