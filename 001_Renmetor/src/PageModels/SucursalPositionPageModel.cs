/*
 * Backs a page that lists the branches of one client. Init takes the client passed to the page and
 * fills ClientList from the data layer. Each record is turned into a display Cliente that carries
 * both labelled strings and raw values. Init then sets the page header. listar adds the connected
 * user's clients to the same list.
 */
using Renmetor.Datos;
using Renmetor.Modelo;
using Renmetor.ModelView;
using Renmetor.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Renmetor.PageModels
{
    public class SucursalPositionPageModel : BasePageModel
    {
        public Cliente cliente { get => _cliente; set { if (Equals(_cliente, value)) return; _cliente = value; RaisePropertyChanged(nameof(cliente)); } }
        private string _busqueda = "Escribe algo";
        /// <summary>
        /// Ordinal comparison means a change in letter case alone still raises a notification.
        /// </summary>
        public string busqueda { get => _busqueda; set { if (string.Equals(_busqueda, value, StringComparison.Ordinal)) return; _busqueda = value; RaisePropertyChanged(nameof(busqueda)); } }
        DataAcces datos = new DataAcces();
        List<int> SucursalId = new List<int>();
        List<int> IdSucursales = new List<int>();
        private int estado;
        private int IdSucursal;
        public SucursalPositionPageModel()
        {
            // The command moves keyboard focus to Buscar.
            FocusSearch = new Command(() =>
            {
                Buscar.Focus();
            });

        }


        /// <summary>
        /// Appends to ClientList without creating it, so Init must have run first or the Add call
        /// fails on a null list. It does not clear the list first, so calling it twice duplicates
        /// every client.
        /// </summary>
        public void listar()
        {
            foreach (clienteModel nota in datos.GetClienteModelos(userConnected))
            {
                ClientList.Add(new Renmetor.ModelView.Cliente
                {
                    Id = string.Format("Codigo: {0}", nota.Id),
                    CompanyName = "Empresa: " + nota.companyName,
                    creditLine = string.Format("Credito $: {0}", nota.creditLine),
                    codigo = Convert.ToInt32(nota.Id),
                    credito = nota.creditLine,
                    addressLine = nota.addressLine,
                    company2 = nota.companyName2,
                    phone = nota.number,
                    phone2 = nota.number2,
                    contact = nota.name,
                    mail = nota.email,
                    mail2 = nota.emailAlt,
                    lastAmount = Convert.ToString(nota.amountLastOrder),
                    Latitude = Convert.ToDouble(nota.latitude),
                    Longitude = Convert.ToDouble(nota.longitude)
                });
            }
        }




        private Cliente _cliente;

        public override void Init(object initData)
        {
            base.Init(initData);
            // initData must be a Cliente. Another type throws on the cast, and null fails at
            // cliente.codigo below.
            cliente = (Cliente)initData;

            // A new collection replaces any earlier list, so re-running Init never mixes in old
            // rows.
            ClientList = new ObservableCollection<Cliente>();
            foreach (clienteModel nota in datos.GetClienteModelo(cliente.codigo))
            {
                // Id, CompanyName and creditLine are labelled display text, for example Id 5
                // becomes "Codigo: 5". codigo and credito keep the raw values.
                ClientList.Add(new Renmetor.ModelView.Cliente
                {
                    Id = string.Format("Codigo: {0}", nota.Id),
                    CompanyName = "Empresa: " + nota.companyName,
                    creditLine = string.Format("Credito $: {0}", nota.creditLine),
                    codigo = Convert.ToInt32(nota.Id),
                    credito = nota.creditLine,
                    addressLine = nota.addressLine,
                    company2 = nota.companyName2,
                    phone = nota.number,
                    phone2 = nota.number2,
                    contact = nota.name,
                    mail = nota.email,
                    mail2 = nota.emailAlt,
                    lastAmount = Convert.ToString(nota.amountLastOrder),
                    Latitude = Convert.ToDouble(nota.latitude),
                    Longitude = Convert.ToDouble(nota.longitude),
                    accountId = nota.accountId
                });
            }

            // The header uses the single-title layout with the back icon.
            Icon = "atras";
            TitleHeader = "Sucursales";
            IsOneTitle = true;
            IsTwoTitles = false;
            SubtitleHeader = "";
        }


        private Cliente _clientSelected;
        public Cliente ClientSelected { get { return _clientSelected; } set { if (Equals(_clientSelected, value)) return; _clientSelected = value; RaisePropertyChanged(nameof(ClientSelected)); } }


        private ObservableCollection<Cliente> _clientList;
        public ObservableCollection<Cliente> ClientList { get { return _clientList; } set { if (Equals(_clientList, value)) return; _clientList = value; RaisePropertyChanged(nameof(ClientList)); } }



    }
}
