/*
 * A BaseModel record of a visit to an account. It holds who made the visit, its type, a note, a
 * GPS position and a GPS link id, a status, a visit number, a sync flag and audit fields. It has
 * no constructors or methods, so callers set every value directly.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using static Renmetor.Modelo.orderHeader;

namespace Renmetor.Modelo
{
    public class accountVisit : BaseModel
    {
        #region Propiedades
        public int accountVisitId { get; set; }
        public int accountId { get; set; }
        /// <summary>
        /// accountRepId, updatedById and modifyDateTime are nullable, while the other ids are plain
        /// ints that start at 0.
        /// </summary>
        public int? accountRepId { get; set; }
        public int userLoginId { get; set; }
        public int accountVisitTypeId { get; set; }

        /// <summary>
        /// Tipo and Fecha start as empty strings rather than null. Fecha is a string and is kept
        /// apart from the DateTime audit fields.
        /// </summary>
        public string Tipo { get; set; } = "";

        public int tenantId { get; set; }
        public string observacion { get; set; }
        public double longitude { get; set; }
        public double latitude { get; set; }
        public bool active { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }
        public bool sincronizado { get; set; }
        public string status { get; set; }
        public int genDataGPSId { get; set; }
        public string accountVisitNumber { get; set; }
        public String Fecha { get; set; } = "";

        public string companyName { get; set; }
        #endregion
        #region Constructores
        #endregion
        #region Metodos    
        #endregion
    }
}
