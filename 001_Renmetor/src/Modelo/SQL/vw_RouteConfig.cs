/*
 * Holds one route configuration setting: a named parameter for an accountRouteId, placed in a
 * group and an optional subgroup, with a value type, a code, a parameter string and a
 * defaultValue.
 */
namespace Renmetor.Modelo.SQL
{
    public class vw_RouteConfig : BaseModel
    {
        public int accountRouteConfigId { get; set; }
        public int tenantId { get; set; }
        public int accountRouteId { get; set; }
        public string name { get; set; }
        public int routeTypeId { get; set; }
        public string Description { get; set; }
        public int accountRouteConfigNameGroupId { get; set; }
        public string accountRouteConfigNameGroup { get; set; }
        public int? accountRouteConfigNameSubGroupId { get; set; }
        public string accountRouteConfigNameSubGroup { get; set; }
        public int accountRouteConfigNameId { get; set; }
        public string accountRouteConfigName { get; set; }
        public string code { get; set; }
        public int accountRouteConfigNameValueTypeId { get; set; }
        public string accountRouteConfigNameValueType { get; set; }
        /// <summary>
        /// parameter and defaultValue are plain strings whatever the value type, so reading them as
        /// a number or flag takes a conversion chosen by accountRouteConfigNameValueTypeId.
        /// </summary>
        public string parameter { get; set; }
        public bool active { get; set; }
        public string defaultValue { get; set; }
    }
}
