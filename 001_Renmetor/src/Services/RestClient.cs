/*
 * Wraps calls to a JSON web service and one XML endpoint, turning each response body into a typed
 * object. Most methods build a request and attach an Authorization header. That header is either
 * Basic, built from the supplied user name and password, or Bearer, read from CrossSecureStorage
 * under "AthorizationToken". The request is sent, and the body is deserialized only when the
 * status code is a success. GetAuthenticationToken and GetListado share the static _httpClient, so
 * the header one of them sets stays on that client until the other overwrites it, while the
 * remaining methods build a client per call. Most failures go to Crashes.TrackError and become
 * null or default(T), but Post rethrows and GetListado and PostObjectXML let exceptions reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.IO;
using Newtonsoft.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json.Converters;
using Microsoft.AppCenter.Crashes;
using Plugin.SecureStorage;
using Renmetor.Helpers;

namespace Renmetor.Services
{
    /// <summary>
    /// All members are static, so callers use it without creating an instance.
    /// </summary>
    public class RestClient
    {
        /// <summary>
        /// Sends a GET to Constants.BaseUrl + url with Basic credentials and returns the body read
        /// as a JSON string value; a non-success status or any exception gives null.
        /// </summary>
        public static async Task<string> GetAuthenticationToken(string url, string Username, string Password)
        {
            try
            {
                JsonSerializer ser = new JsonSerializer();

                // The credential is the UTF-8 bytes of "name:password" in Base64, so "user" and
                // "pw" encode the text "user:pw".
                var phrase = $"{Username}:{Password}";
                var token = Convert.ToBase64String((Encoding.UTF8.GetBytes(phrase)));
                // Set on the shared static client, so it replaces any Bearer header GetListado
                // left there and stays until the next assignment.
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", token);
                using (var response = await _httpClient.GetAsync(Constants.BaseUrl + url))
                {
                    if (response.IsSuccessStatusCode)
                    {
                        using (Stream stream = await response.Content.ReadAsStreamAsync())
                        using (StreamReader sr = new StreamReader(stream))
                        using (JsonTextReader reader = new JsonTextReader(sr))
                        {
                            // The body must be a JSON string such as "\"abc\""; a body that cannot
                            // be read as a string throws, and the catch below turns that into
                            // null.
                            var data = ser.Deserialize<string>(reader);
                            return data;
                        }
                    }
                }
                ser = null;
                return null;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, null);
            }
            return null;
        }

        /// <summary>
        /// Issues a GET to Constants.BaseUrl + url with the stored Bearer token on a fresh client,
        /// returning the deserialized body or default(T), which is null for reference types and
        /// zero for numbers, on a non-success status or an exception.
        /// </summary>
        public static async Task<T> Get<T>(string url, string Username, string Password)
        {
            try
            {
                JsonSerializer ser = new JsonSerializer();
                using (HttpClient client = new HttpClient(new ModernHttpClient.NativeMessageHandler()))
                {
                    try
                    {
                        // The token is read on every call, so a newly stored value applies to the
                        // very next request.
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", CrossSecureStorage.Current.GetValue("AthorizationToken"));
                        using (var response = await client.GetAsync(Constants.BaseUrl + url))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                response.EnsureSuccessStatusCode();
                                using (Stream stream = await response.Content.ReadAsStreamAsync())
                                using (StreamReader sr = new StreamReader(stream))
                                using (JsonTextReader reader = new JsonTextReader(sr))
                                {
                                    // If the JSON shape does not fit T, the serializer throws and
                                    // the inner catch logs it, leading to default(T).
                                    var data = ser.Deserialize<T>(reader);
                                    return data;
                                }
                            }
                        }
                        ser = null;
                        return default(T);
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex, null);
                    }
                    return default(T);
                }
            }
            catch (Exception ex)
            {
                // Reached only by failures outside the inner try, such as building the client.
                Crashes.TrackError(ex, null);
            }
            return default(T);
        }

        /// <summary>
        /// Serializes body_object to JSON, POSTs it to url exactly as given, with no base-URL
        /// prefix and no Authorization header, and deserializes a successful response into T,
        /// otherwise default(T).
        /// </summary>
        public static async Task<T> GetBELNEREN<T>(string url, object body_object, string Username, string Password)
        {
            try
            {
                JsonSerializer ser = new JsonSerializer();
                // Dates are written as "yyyy-MM-dd HH:mm:ss" with a 24-hour clock, so hour 14,
                // minute 7, second 9 becomes "14:07:09".
                var request = new StringContent(JsonConvert.SerializeObject(body_object, new JsonConverter[] {
                            new IsoDateTimeConverter {
                                DateTimeFormat = "yyyy-MM-dd HH:mm:ss"
                            }
                        }), Encoding.UTF8, "application/json");
                // Constructing this Uri throws UriFormatException when url is not absolute, which
                // the outer catch turns into default(T) before any request is sent.
                var resource = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    Content = request,
                    RequestUri = new Uri(url)
                };

                using (HttpClient client = new HttpClient(new ModernHttpClient.NativeMessageHandler()))
                {
                    try
                    {
                        // The POST goes out with the serialized body; the request message built
                        // above is not what gets sent.
                        using (var response = await client.PostAsync(url, request))
                        {
                            if (response.IsSuccessStatusCode)
                            {
                                response.EnsureSuccessStatusCode();
                                using (Stream stream = await response.Content.ReadAsStreamAsync())
                                using (StreamReader sr = new StreamReader(stream))
                                using (JsonTextReader reader = new JsonTextReader(sr))
                                {
                                    var data = ser.Deserialize<T>(reader);
                                    return data;
                                }
                            }
                        }
                        ser = null;
                        return default(T);

                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex, null);
                    }
                    return default(T);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, null);
            }

            return default(T);
        }

        /// <summary>
        /// Shared by GetAuthenticationToken and GetListado; each call overwrites
        /// DefaultRequestHeaders.Authorization, so the header in effect is whichever of them ran
        /// last.
        /// </summary>
        public static HttpClient _httpClient = new HttpClient(new ModernHttpClient.NativeMessageHandler());

        /// <summary>
        /// Fetches a JSON array from Constants.BaseUrl + url with the stored Bearer token on the
        /// shared client and returns it as List&lt;T&gt;, or null on a non-success status; with no
        /// try/catch, network and parsing exceptions reach the caller.
        /// </summary>
        public static async Task<List<T>> GetListado<T>(string url, string Username, string Password)
        {
            JsonSerializer ser = new JsonSerializer();
            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", CrossSecureStorage.Current.GetValue("AthorizationToken"));
            using (var response = await _httpClient.GetAsync(Constants.BaseUrl + url))
            {
                if (response.IsSuccessStatusCode)
                {
                    response.EnsureSuccessStatusCode();
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader sr = new StreamReader(stream))
                    using (JsonTextReader reader = new JsonTextReader(sr))
                    {
                        // An array of two objects yields a two-item list and "[]" yields an empty
                        // list, so an empty result stays distinct from the null of a failed
                        // status.
                        var data = ser.Deserialize<List<T>>(reader);
                        return data;
                    }
                }
            }
            ser = null;
            return null;
        }

        /// <summary>
        /// POSTs item as JSON to Constants.BaseUrl + url with the stored Bearer token and returns
        /// the deserialized body, or default(T) on a non-success status; exceptions are logged and
        /// rethrown.
        /// </summary>
        public static async Task<T> Post<T>(string url, object item, string Username, string Password)
        {
            try
            {
                var phrase = $"{Username}:{Password}";
                var request = new StringContent(JsonConvert.SerializeObject(item, new JsonConverter[] {
                            new IsoDateTimeConverter {
                                DateTimeFormat = "yyyy-MM-dd HH:mm:ss"
                            }
                        }), Encoding.UTF8, "application/json");
                // This local client shadows the static _httpClient, so the shared client's headers
                // are untouched; the three-minute timeout applies only here.
                using (var _httpClient = new HttpClient()
                {
                    Timeout = System.TimeSpan.FromMinutes(3)
                })
                {
                    HttpResponseMessage response = null;
                    _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", CrossSecureStorage.Current.GetValue("AthorizationToken"));
                    response = await _httpClient.PostAsync(Constants.BaseUrl + url, request);
                    if (response.IsSuccessStatusCode)
                    {
                        // Reads the whole body into a string before deserializing, unlike the
                        // stream-based readers above.
                        var data = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                        return data;
                    }
                }
                return default(T);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, null);
                // Callers must handle failures such as a timeout, which HttpClient raises as
                // TaskCanceledException once three minutes pass.
                throw ex;
            }
        }

        /// <summary>
        /// POSTs item as JSON to url as given with Basic credentials on a per-call client and
        /// returns the deserialized body, or default(T) on a non-success status or any exception.
        /// </summary>
        public static async Task<T> PostObjectByTenant<T>(string url, object item, string Username, string Password)
        {
            try
            {
                var request = new StringContent(JsonConvert.SerializeObject(item, new JsonConverter[] {
                            new IsoDateTimeConverter {
                                // Month comes first here, so the same DateTime serializes
                                // differently than in Post or GetBELNEREN.
                                DateTimeFormat = "MM-dd-yyyy HH:mm:ss"
                            }
                        }), Encoding.UTF8, "application/json");
                var phrase = $"{Username}:{Password}";
                var token = Convert.ToBase64String((Encoding.UTF8.GetBytes(phrase)));
                using (var _httpClient = new HttpClient()
                {
                    Timeout = System.TimeSpan.FromMinutes(3)
                })
                {
                    try
                    {
                        HttpResponseMessage response = null;
                        _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", token);
                        response = await _httpClient.PostAsync(url, request);
                        if (response.IsSuccessStatusCode)
                        {
                            var data = JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                            return data;
                        }
                        return default(T);
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex, null);
                    }
                    return default(T);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, null);
            }
            return default(T);
        }

        /// <summary>
        /// AuthorizeResponse is a type parameter, not a concrete class: item is XML-serialized,
        /// POSTed as application/xml to url, and a successful response is XML-deserialized into the
        /// type argument.
        /// </summary>
        public static async Task<AuthorizeResponse> PostObjectXML<AuthorizeResponse>(string url, object item)
        {
            StringWriter sw = new StringWriter();
            try
            {
                // A null item throws here; without a catch the exception reaches the caller after
                // the finally block runs.
                XmlSerializer xsSubmit = new XmlSerializer(item.GetType());
                xsSubmit.Serialize(sw, item);
                // StringWriter reports UTF-16, so the XML declaration is rewritten to utf-8 to
                // match the UTF-8 content, and a default namespace is added beside the xsi
                // declaration; both replacements only take effect where the serializer output
                // contains that exact text.
                var request = new StringContent(sw.ToString().Replace("utf-16", "utf-8").Replace("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"",
                                    @"xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
                                    xmlns=""http://schemas.firstatlanticcommerce.com/gateway/data"""),
                                    Encoding.UTF8, "application/xml");
                using (var _httpClient = new HttpClient()
                {
                    Timeout = System.TimeSpan.FromMinutes(3)
                })
                {
                    HttpResponseMessage response = null;
                    response = await _httpClient.PostAsync(url, request);
                    if (response.IsSuccessStatusCode)
                    {
                        var result = await response.Content.ReadAsStringAsync();
                        XmlSerializer obj = new XmlSerializer(typeof(AuthorizeResponse));
                        using (TextReader reader = new StringReader(result))
                        {
                            // The response root element must match the type argument's XML
                            // mapping, or Deserialize throws InvalidOperationException to the
                            // caller.
                            return (AuthorizeResponse)obj.Deserialize(reader);
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early return and thrown exceptions.
                sw.Dispose();
                sw = null;
            }
            // Reached when the status code is not a success.
            return default(AuthorizeResponse);
        }
    }
}
