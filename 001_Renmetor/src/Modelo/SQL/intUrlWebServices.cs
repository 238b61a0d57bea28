/*
 * Describes one web service endpoint: name, request type, code, protocol and URL parts in urlBase,
 * urlController and urlParameter. It also holds authorization type, token, user name and password
 * as plain strings, and root property settings. urlComplete is a separate settable string that
 * this class never builds from the URL parts, so it stays null until assigned.
 */
using System;

namespace Renmetor.Modelo.SQL
{
    public class intUrlWebServices : BaseModel
    {
        //---- clave primaria
        public int intUrlWebServicesId { get; set; }

        //---- propiedades
        public int tenantId { get; set; }
        public string urlName { get; set; }
        public string RequestType { get; set; }
        public int? intUrlModuleTypeId { get; set; }
        public string code { get; set; }
        public string urlBase { get; set; }
        public string urlController { get; set; }
        public string urlParameter { get; set; }
        public bool active { get; set; }
        public int? updatedById { get; set; }
        public int createdById { get; set; }
        public DateTime? modifyDateTime { get; set; }
        public DateTime insertDateTime { get; set; }


        public string authorizationType { get; set; }
        public string authorizationtoken { get; set; }
        public string authorizationUserName { get; set; }
        public string authorizationPassword { get; set; }

        public string defaultRootProperty { get; set; }
        public string protocol { get; set; }
        public string defaultRootPropertyType { get; set; }


        //----Propiedad adicional

        public string urlComplete { get; set; }
    }
}
