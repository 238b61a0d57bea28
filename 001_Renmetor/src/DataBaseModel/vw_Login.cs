/*
 * Read model that combines login fields with tenantSubscriptionPlanId, code, name, Expr1 and
 * durationDays in one object, with no logic.
 */
using System;

namespace Renmetor.DataBaseModel
{
    public class vw_Login
    {
        public int userLoginId { get; set; }
        public int userLoginTypeId { get; set; }
        public Nullable<int> contactId { get; set; }
        public string userName { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string password2 { get; set; }
        public Nullable<int> iterations { get; set; }
        public string confirmKey { get; set; }
        public string secretQuestion { get; set; }
        public string secretAnswer { get; set; }
        public int tenantId { get; set; }
        public int tenantSubscriptionPlanId { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Expr1 is a plain bool defaulting to false, while durationDays is nullable and may be
        /// absent.
        /// </summary>
        public bool Expr1 { get; set; }
        public Nullable<int> durationDays { get; set; }
    }
}
