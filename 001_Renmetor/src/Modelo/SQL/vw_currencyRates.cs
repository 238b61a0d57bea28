/*
 * Holds one currency rate row pairing a default currency, with its code, name and symbol, with a
 * rate currency and its rateValue.
 */
using SQLite.Net.Attributes;
using System;

namespace Renmetor.Modelo.SQL
{
    public class vw_currencyRates : BaseModel
    {
        public int CurrencyRatesId { get; set; }
        public int? BaseCurrencyId { get; set; }
        public int? RateId { get; set; }
        public string default_code { get; set; }
        public string default_name { get; set; }
        public string default_symbol { get; set; }
        public string rate_code { get; set; }
        public string rate_name { get; set; }
        public string rate_symbol { get; set; }
        /// <summary>
        /// rateValue is a nullable decimal, so an absent rate stays null instead of becoming 0;
        /// date is a nullable int, not a DateTime.
        /// </summary>
        public decimal? rateValue { get; set; }
        public int? date { get; set; }
        public Boolean? active { get; set; }
        public int tenantId { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
    }
}
