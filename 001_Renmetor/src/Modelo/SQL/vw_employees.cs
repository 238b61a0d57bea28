/*
 * Holds two records. vw_employees is one flat employee row that joins the employee, its contact
 * data, a preferred address, a phone and the login user with its role, so one object carries
 * identity, contact, employment dates and permissions together. contactGender is a small lookup
 * row whose contactGenderId matches the field of the same name on vw_employees.
 */
using System;

namespace Renmetor.Modelo.SQL
{
   public class vw_employees : BaseModel
    {
        public string employeeNumber { get; set; }
        public int employeeTypeId { get; set; }
        public string employeeTypeName { get; set; }
        public string name { get; set; }
        public string lastName { get; set; }
        public string email { get; set; }
        public string emailAlt { get; set; }
        public int contactGenderId { get; set; }
        public string contactGender { get; set; }
        public int? contactPhoneTypeId { get; set; }
        public string contactPhoneType { get; set; }
        public int? PreferredContactAddressId { get; set; }
        public string addressLine { get; set; }
        public string addressLine2 { get; set; }
        public string addressLine3 { get; set; }
        /// <summary>
        /// city, state and country are nullable int ids here, not names, unlike postalCode and the
        /// addressLine texts.
        /// </summary>
        public int? city { get; set; }
        public int? state { get; set; }
        public int? country { get; set; }
        public string postalCode { get; set; }
        public double? longitude { get; set; }
        public double? latitude { get; set; }
        public DateTime? dateHire { get; set; }
        /// <summary>
        /// dateHire and dateRelease are both nullable, so code comparing them has to handle a null
        /// on either side first.
        /// </summary>
        public DateTime? dateRelease { get; set; }
        public string docNumber { get; set; }
        public bool active { get; set; }
        public int tenantId { get; set; }
        public int userLoginId { get; set; }
        public string userName { get; set; }
        public int userLoginRoleId { get; set; }
        public string UserLoginRol { get; set; }
        public string rolcode { get; set; }
        public int contactId { get; set; }
        public int? accountId { get; set; }
        public int? managerId { get; set; }
        public int employeeId { get; set; }
        public int? contactPhoneId { get; set; }
        public string number { get; set; }
        public bool? isGuest { get; set; }
        /// <summary>
        /// modifyListPrice is a nullable flag, so a check written as == true treats null the same
        /// as false.
        /// </summary>
        public bool? modifyListPrice { get; set; }
        public DateTime? datebirthday { get; set; }
        public string image { get; set; }
        public string contactAddress_Name { get; set; }
    
}

    public class contactGender : BaseModel
    {
        public int contactGenderId { get; set; }
        public string name { get; set; }
        public bool active { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public int? updateById { get; set; }
        public int? createdById { get; set; }
    }
}
