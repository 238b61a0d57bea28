/*
 * Bundles the data of a checkout into one object with no behavior: two lists of Orden, a single
 * Orden, a clienteModel, a guest flag, and one orderHeader plus a list of them.
 */
using System.Collections.Generic;

using Renmetor.Modelo;

namespace Renmetor.ModelView
{
    public class CheckOut
    {
        public List<Orden> ProductList { get; set; }
        public List<Orden> ProductSelected { get; set; }
        public clienteModel CustomerInfo { get; set; }
        public Orden producto { get; set; }
        public bool validateIsGuest { get; set; }
        public orderHeader updateOrder { get; set; }
        public List<orderHeader> orderHeaders { get; set; }
    }
}
