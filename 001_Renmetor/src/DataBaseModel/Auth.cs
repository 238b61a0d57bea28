/*
 * Data model for a user login record, holding credential, recovery, lock and active fields with no
 * logic.
 */
using System;

namespace Renmetor.DataBaseModel
{
    public class Auth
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
        public Nullable<int> offset { get; set; }
        public Nullable<System.DateTime> lastLoginDateTime { get; set; }
        public Nullable<System.DateTime> lastPasswordReset { get; set; }
        /// <summary>
        /// isLocked and active are plain bool, so a new instance starts unlocked and inactive until
        /// they are set.
        /// </summary>
        public bool isLocked { get; set; }
        public bool active { get; set; }
        /// <summary>
        /// tenantId and createdById are non-nullable and read as 0 if never assigned, while
        /// updatedById and modifyDateTime stay null.
        /// </summary>
        public int tenantId { get; set; }
        public Nullable<int> updatedById { get; set; }
        public int createdById { get; set; }
        public Nullable<System.DateTime> modifyDateTime { get; set; }
        public System.DateTime insertDateTime { get; set; }
    }
}
