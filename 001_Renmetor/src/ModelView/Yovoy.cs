/*
 * Plain data classes with settable properties. YovoyToken and YovoyRegisterTrip carry status
 * replies. YovoyStatusTrip wraps a success flag around a MessageYovoy. YovoyTripMap pairs an
 * orderHeader with that trip status so both are handled as one object.
 */
using System;
using Renmetor.Modelo;

namespace Renmetor.ModelView
{
    //-----------------------------Token-----------------------
    
    public class YovoyToken
    {
        public Boolean success { get; set; }
        public string message { get; set; }
    }

    public class YovoyRegisterTrip
    {
        public string status { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Isactive and code are strings, and booking_id is the only numeric field in this reply.
        /// </summary>
        public string Isactive { get; set; }
        public string code { get; set; }
        public Int32 booking_id { get; set; }
    }

    public class MessageYovoy
    {
        public string id { get; set; }
        public string status { get; set; }
        public string status_code { get; set; }
        public string assigned_for { get; set; }
        public string user_id { get; set; }
        /// <summary>
        /// Coordinates are held as strings, so a caller must parse lat and lng before using them as
        /// numbers.
        /// </summary>
        public string lat { get; set; }
        public string lng { get; set; }
        public string license_plate { get; set; }
        public string Car_Model { get; set; }
        public string phone { get; set; }
        public string image { get; set; }
        public string gender { get; set; }


    }

    public class YovoyStatusTrip
    {
        public Boolean success { get; set; }
        public MessageYovoy message { get; set; }

    }

    public class YovoyTripMap
    {
        public orderHeader order { get; set; }
        public YovoyStatusTrip tripInfo { get; set; }
    }

    
    


}
