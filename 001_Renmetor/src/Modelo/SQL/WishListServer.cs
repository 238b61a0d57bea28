/*
 * Holds one wish list entry linking an accountId to an optional itemId, with a nullable active
 * flag and audit fields; it does not derive from BaseModel.
 */
using System;

namespace Renmetor.Modelo.SQL
{
   public class WishListServer
    {
        public int wishlistId { get; set; }
        public int accountId { get; set; }
        public int? itemId { get; set; }
        public int? tenantId { get; set; }
        public bool? active { get; set; }
        public int? updateById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
    }
}
