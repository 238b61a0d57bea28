/*
 * Fetches one customer's printed sales orders from an OData endpoint and returns them as
 * orderHeader objects. GetOrdersClient builds a request with chosen columns and a filter, sends
 * it, and then parses the same response twice: once into QuoteT records and once, through node
 * resolvers, into orderHeader values. Orders are filtered again locally, given a trip value from
 * their date, matched to quotes by No for status and delete flags, and stamped with the customer's
 * name.
 */
using DLToolkit.Forms.Controls;
using Renmetor.Modelo;
using Renmetor.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using SignaturePad.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;
using Acr.UserDialogs.Infrastructure;
using Acr.UserDialogs;
using Humanizer;
using Plugin.Settings;
using CarouselView.FormsPlugin.Abstractions;

namespace Renmetor.Helpers
{
    public partial class FillList
    {
        public async System.Threading.Tasks.Task<List<orderHeader>> GetOrdersClient(clienteModel customer, UserLog userConnected)
        {
            HttpClient httpClient = new HttpClient();
            Uri uri = new Uri(AppConstants.Endpoint);
            ODATARequest oDATARequest = new ODATARequest(uri);
            //Select columns
            string[] selectColumns = { "Id", "No", "Bill_to_Customer_No", "Order_Date", "Amount", "No_of_Archived_Versions", "Reason_Code", "Quote_Valid_Until_Date" };
            oDATARequest.Select("UnidadesQuotes", selectColumns);

            //Query Parameters
            string unidadMedida = userConnected.UnidadMedida?.Replace("'", "''");
            // Doubling single quotes escapes them inside the OData string literals, so a value
            // like O'Neil stays one literal; a null value interpolates as empty text.
            string customerNo = customer.No?.Replace("'", "''");
            // Server-side filter: only orders for this unit and customer, printed between 1 and
            // 100 times, with a nonzero Id.
            Tuple<string, string> commandInvoice = new Tuple<string, string>("$filter", $"Combina_Unidad eq '{unidadMedida}' " +
                                                                                            $"and Bill_to_Customer_No eq '{customerNo}' " +
                                                                                            $"and No_of_Printed_Versions ge 1 " +
                                                                                            $"and No_of_Printed_Versions le 100 " +
                                                                                            $"and Is_Order eq true " +
                                                                                            $"and Id ne 0");

            oDATARequest.AddQueryParameters(commandInvoice.Item1, commandInvoice.Item2);

            // Each resolver names a selected column and the type its value is read as: Amount as
            // double, No_of_Archived_Versions as int, the rest as strings.
            NodeResolver[] nodeResolvers = new NodeResolver[]
            {
                new NodeResolver("Id", typeof(string)),
                new NodeResolver("No", typeof(string)),
                new NodeResolver("Bill_to_Customer_No", typeof(string)),
                new NodeResolver("Order_Date", typeof(string)),
                new NodeResolver("Amount", typeof(double)),
                new NodeResolver("No_of_Archived_Versions", typeof(int)),
                new NodeResolver("Reason_Code", typeof(string)),
                new NodeResolver("Quote_Valid_Until_Date", typeof(string)),
            };

            // The client is created per call and disposed with the response when this block ends.
            using (httpClient)
            using (var response = await httpClient.GetAsync(RequestUri(oDATARequest, httpClient)))
            {

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    string responseString = response.Content.ReadAsStringAsync().Result;
                    JSonResolver<QuoteT> jSonResolver = new JSonResolver<QuoteT>(responseString);
                    List<QuoteT> quoteT = jSonResolver.GetListObject();

                    List<JsonNodes> jsonNodes = oDATARequest.DeserializeJsonNodes(responseString);
                    List<orderHeader> Values = AllValues(jsonNodes, nodeResolvers).Cast<orderHeader>().ToList();

                    // Local filter drops Id 0 and any order whose archived version count is
                    // exactly 1 or above 100; counts of 0 or 2 pass.
                    List<orderHeader> vOrders = (from orders in Values
                                                 where orders.Id != 0 && orders.No_of_Archived_Versions != 1 && orders.No_of_Archived_Versions <= 100
                                                 select orders).ToList();

                    vOrders.ForEach(c =>
                    {
                        // DateTime.Parse uses the current culture and throws on an unparseable
                        // Order_Date, which fails the whole call.
                        DateTime d = DateTime.Parse(c.Order_Date);
                        c.trip = orderCounterSetter(d.ToShortDateString());

                        // Every quote with the same No overwrites Status and Delete, so the last
                        // match wins; with no match they keep their defaults.
                        quoteT.ForEach(q =>
                        {
                            if (q.No == c.No)
                            {
                                c.Status = q.Status;
                                c.Delete = Convert.ToBoolean(q.Delete_Reason) || Convert.ToBoolean(q.Archived_by_Document_Archive);
                            }
                        });
                        c.Name = customer.Name;
                    });

                    return vOrders;
                }

                // A non-OK status yields an empty list rather than an exception.
                return new List<orderHeader>();
            }

        }

        public FillList()
        {
        }
    }
}
