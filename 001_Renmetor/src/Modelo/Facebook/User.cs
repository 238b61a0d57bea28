/*
 * Plain objects that form a nested profile. UserM holds name, id, email, gender, first and last
 * names and birthday as strings, plus a Picture whose Data gives a URL and an IsSilhouette flag.
 * No property has a default or a check, so any of them can be null.
 */
using System;

namespace Renmetor.Modelo.Facebook
{
    public class UserM
    {
        public string Name
        {
            get; set;
        }

        public string Id
        {
            get; set;
        }

        public string Email
        {
            get; set;
        }

        public string Gender
        {
            get; set;
        }

        public string First_Name
        {
            get; set;
        }

        public string Last_Name
        {
            get; set;
        }

        /// <summary>
        /// Birthday is a plain string, and nothing here parses it as a date.
        /// </summary>
        public string Birthday
        {
            get; set;
        }

        public Picture Picture
        {
            get; set;
        }
    }

    public class Picture
    {
        public Data Data
        {
            get; set;
        }
    }

    public class Data
    {
        public Boolean IsSilhouette
        {
            get; set;
        }

        public string Url
        {
            get; set;
        }
    }
}
