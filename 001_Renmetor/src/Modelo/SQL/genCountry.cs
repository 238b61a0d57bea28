
/*
 * Country row with name, code and phone mask, built on BaseModel.
 */
namespace Renmetor.Modelo.SQL
{
    public class genCountry : BaseModel
    {
        public int genCountryId { get; set; }
        public string country { get; set; }
        public string countryCode { get; set; }
        public string maskPhone { get; set; }
    }
}
