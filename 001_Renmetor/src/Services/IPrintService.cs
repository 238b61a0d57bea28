/*
 * Declares a printer service covering two kinds of output. A sale ticket takes a header with
 * company and tax fields, order lines in a currency, payment lines and a footer. Reports pair a
 * header with customer, order or invoice listings and their totals. Paired devices are listed as
 * strings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Renmetor.Modelo;
using Renmetor.ModelView;

namespace Renmetor.Services
{
    public interface IPrintService
    {
        void detalle(List<Orden> checklist, string currency);
        void encabezado(string nombre, string direccion, string nit, string reg,
           string ncr, string iva, string giro, string ticket, string orden, string userConnected);
        void detallePago(List<PaymentDetail> listaFormasPago);
        void PieTicket(string linea, string producto, string subtotal,
           string total);
        void headerReport(string companyName, string addressLine, string phoneNumber,
                       string NIT, string userName, string titleReport);
        /// <summary>
        /// Visited and unvisited counts are passed separately from TotalCustomers rather than
        /// worked out from the list.
        /// </summary>
        void ListCustomers(List<Cliente> listCustomers, int TotalCustomerVisited,
                           int TotalCustomerUnvisited, int TotalCustomers);
        void ListOrders(List<orderHeader> listOrders, int TotalOrders,
                          decimal TotalAmountOrders, string currency);
        void ListInvoices(List<Modelo.SQL.Payments.invoicesHeader> listInvoices, int TotalInvoices,
              decimal TotalAmountInvoices, string currency);
        
        /// <summary>
        /// Takes no arguments, unlike headerReport; the out-of-route listings take the same totals
        /// and currency as ListOrders and ListInvoices.
        /// </summary>
        void headerReportOutRoute();
        void ListOrdersWhitOutRoute(List<orderHeader> listOrders, int TotalOrders,
                       decimal TotalAmountOrders, string currency);
        void ListInvoicesWhitOutRoute(List<Modelo.SQL.Payments.invoicesHeader> listInvoices, int TotalInvoices,
               decimal TotalAmountInvoices, string currency);
        /// <summary>
        /// Returned as an ObservableCollection, so a bound list can show the devices directly.
        /// </summary>
        ObservableCollection<string> PairedDevices();
    }
}
