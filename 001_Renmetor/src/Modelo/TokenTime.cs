/*
 * A BaseModel record of an integer minuteInLogin for a user login within a tenant.
 */
namespace Renmetor.Modelo
{
  public class TokenTime:BaseModel
    {
        public int minuteInLogin { get; set; }
        public int userLoginId { get; set; }
        public int tenantId { get; set; }

    }
}
