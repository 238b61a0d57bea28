/*
 * A result bundle that groups a status string, a validation flag, a token, a vw_EcommerceUsers
 * record and a ConfigMobile, which is reached through the static import of orderHeader.
 */
using static Renmetor.Modelo.orderHeader;

namespace Renmetor.Modelo
{
    public class InfoSocial
    {

        public string status { get; set; }
        public bool isValidate { get; set; }
        public string Token { get; set; }
        public SQL.vw_EcommerceUsers ResultEcommerce { get; set; }
        public ConfigMobile ResultConfig { get; set; }
	}
}
