/*
 * View models for listing businesses and their promotions, and for a demo request that bundles the
 * request, the customer and the login into one object.
 */
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using System;
using System.Collections.Generic;

namespace Renmetor.ModelView
{
	public class Business
	{
	}

    public class BusinessItem
    {
        public bool IsPopular { get; set; }
        public bool IsFeatured { get; set; }
        public bool IsTrending { get; set; }
        /// <summary>
        /// Each new instance gets its own random GUID string, so items built without an explicit Id
        /// are still distinct from each other.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public string IdAnimation { get; set; }
        public string Image { get; set; }
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Description { get; set; }

        public List<string> Images { get; set; }
    }

    /// <summary>
    /// Inherits every accountBusiness field and adds the business's promotion rows.
    /// </summary>
    public class BusinessPromotion : accountBusiness
    {
        public List<vw_itemPromotion> Promotion { get; set; }
    }

    public class RequestUserDemo
    {
        public eUserRequestDemo userRequestDemo { get; set; }
        public clienteModel customerInfo { get; set; }
        public userLogin userInfo { get; set; }

    }
   
}
