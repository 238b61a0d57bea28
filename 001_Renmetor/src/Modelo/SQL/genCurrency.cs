/*
 * Describes a currency: code, name, symbol, a rounding count and separator strings, with nullable
 * isDefault and active flags, so null stands apart from false. Nothing here formats numbers with
 * it or limits isDefault to one row.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class genCurrency : BaseModel
    {
        public int genCurrencyId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string symbol { get; set; }
        public int currencyRounding { get; set; }
        public string decimalSeparator { get; set; }
        public string decimalThousand { get; set; }
        public string groupingSeparator { get; set; }
        public bool? isDefault { get; set; }
        public bool? active { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
    }
}
