/*
 * Holds the profile fields that GoogleService reads from Google's userinfo JSON response.
 */
namespace Xamarin_GoogleAuth.Services
{
    public class GoogleEmail
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string Verified_Email { get; set; }
        public string Picture { get; set; }
        public string Hd { get; set; }
        public string given_Name { get; set; }
        public string family_Name { get; set; }
    }
}
