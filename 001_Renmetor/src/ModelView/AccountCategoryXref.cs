/*
 * A plain record linking an account id to an account category id within a tenant.
 */
namespace Renmetor.ModelView
{
    public class AccountCategoryXref
    {
        public int accountId { get; set; }
        public int accountCategoryId { get; set; }
        public int tenantId { get; set; }
    }
}
