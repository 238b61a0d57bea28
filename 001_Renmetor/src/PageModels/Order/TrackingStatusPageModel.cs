/*
 * A page model for a screen that shows an order's progress as four steps, each drawn as a card
 * with an image, joined by three arrow images. Init takes the orderHeader passed in as navigation
 * data and runs GetStatusCommand. If the tenant has a web service row for module type 4, the
 * command posts the order's impOrderId to a remote status endpoint and keeps the first result's
 * cProcessStatusId. If there is no such row, it maps the order's local orderStatusId to a process
 * id instead. GetListStatus then works out every card image and every arrow from that one id. The
 * inherited status field guards the two places that pop the page.
 */
using Acr.UserDialogs;
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using Renmetor.Enums;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.Pages;
using Renmetor.Pages.ContentViews.PopupView;
using Renmetor.Services;
using System;
using System.Net;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using static Humanizer.In;

namespace Renmetor.PageModels.Order
{
    public class TrackingStatusPageModel : BasePageModel
    {
        /// <summary>
        /// orderHeader.orderStatusId of an order in progress (5, cancelled, has no tracking:
        /// HistoryOrdersPageModel.Init).
        /// </summary>
        enum OrderStatus { Confirmed = 1, Prepared = 2, Invoiced = 3, Received = 4 }

        #region "Property Screen"

        Command _GetStatusCommand;
        /// <summary>
        /// Raises PropertyChanged only when a different Command instance is assigned.
        /// </summary>
        public Command GetStatusCommand
        {
            get => _GetStatusCommand;
            set
            {
                if (Equals(_GetStatusCommand, value))
                    return;

                _GetStatusCommand = value;
                RaisePropertyChanged(nameof(GetStatusCommand));
            }
        }

        ObservableCollection<ExerciseClass> _Classes;
        public ObservableCollection<ExerciseClass> Classes
        {
            get { return _Classes; }
            set
            {
                if (Equals(_Classes, value))
                    return;

                _Classes = value;
                RaisePropertyChanged(nameof(Classes));
            }
        }

        /// <summary>
        /// Base address for the status request. GetOrderStatus adds the URL-encoded key straight
        /// after the trailing query parameter.
        /// </summary>
        public static string url_get_status = "https://www.vendor.example/WC/Customer.svc/ProcessStatusTxn?key=";

        StatusOrder _status_procesado;
        /// <summary>
        /// GetListStatus builds a new StatusOrder for this and the three step properties below each
        /// time it runs. StatusOrder does not override Equals, so the reference comparison in each
        /// setter fails and every rebuild raises PropertyChanged.
        /// </summary>
        public StatusOrder status_procesado
        {
            get { return _status_procesado; }
            set
            {
                if (Equals(_status_procesado, value))
                    return;

                _status_procesado = value;
                RaisePropertyChanged(nameof(status_procesado));
            }
        }

        StatusOrder _status_empaquetado;
        public StatusOrder status_empaquetado
        {
            get { return _status_empaquetado; }
            set
            {
                if (Equals(_status_empaquetado, value))
                    return;

                _status_empaquetado = value;
                RaisePropertyChanged(nameof(status_empaquetado));
            }
        }

        StatusOrder _status_enviado;
        public StatusOrder status_enviado
        {
            get { return _status_enviado; }
            set
            {
                if (Equals(_status_enviado, value))
                    return;

                _status_enviado = value;
                RaisePropertyChanged(nameof(status_enviado));
            }
        }

        StatusOrder _status_entregado;
        public StatusOrder status_entregado
        {
            get { return _status_entregado; }
            set
            {
                if (Equals(_status_entregado, value))
                    return;

                _status_entregado = value;
                RaisePropertyChanged(nameof(status_entregado));
            }
        }

        String _arrow_one;
        /// <summary>
        /// The arrows hold image names and use an ordinal comparison, so assigning the same name
        /// again does not notify the view.
        /// </summary>
        public String arrow_one
        {
            get { return _arrow_one; }
            set
            {
                if (string.Equals(_arrow_one, value, StringComparison.Ordinal))
                    return;

                _arrow_one = value;
                RaisePropertyChanged(nameof(arrow_one));
            }
        }

        String _arrow_two;
        public String arrow_two
        {
            get { return _arrow_two; }
            set
            {
                if (string.Equals(_arrow_two, value, StringComparison.Ordinal))
                    return;

                _arrow_two = value;
                RaisePropertyChanged(nameof(arrow_two));
            }
        }

        String _arrow_three;
        public String arrow_three
        {
            get { return _arrow_three; }
            set
            {
                if (string.Equals(_arrow_three, value, StringComparison.Ordinal))
                    return;

                _arrow_three = value;
                RaisePropertyChanged(nameof(arrow_three));
            }
        }
        #endregion

        #region "Data"

        /// <summary>
        /// These start as empty objects so the bindings have something before Init and the request
        /// finish. status_info_order is the only input that GetListStatus reads.
        /// </summary>
        orderHeader order = new orderHeader();
        SaveOrderStatusResult response_status_order_info = new SaveOrderStatusResult();
        StatusOrderBELNEREN status_info_order = new StatusOrderBELNEREN();

        #endregion

        #region "Class"
        /// <summary>
        /// One step card. Title and Description come from inherited text, and Image is a resource
        /// name picked by GetListStatus.
        /// </summary>
        public class StatusOrder
        {
            public string Title { get; set; }
            public string Image { get; set; }
            public string Description { get; set; }
        }
        #endregion

        #region "Constructor"
        public TrackingStatusPageModel() : base()
        {
            GetStatusCommand = new Command(async () => await GetOrderStatus());
            BackCommand = new Command(async () => await Back());
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // A direct cast, so data that is not an orderHeader throws here. A null leaves order
            // null, and GetOrderStatus reads it later.
            order = (orderHeader)initData;
            TitleHeader = StatusOrden;
            IsOneTitle = true;
            IsTwoTitles = false;
            // Execute starts the async lambda without awaiting it, so Init returns before the
            // lookup or request has finished.
            GetStatusCommand.Execute(null);
        }
        #endregion

        #region "Api"
        async Task GetOrderStatus()
        {
            var url_webservices = db.Get<intUrlWebServices>(a => a.tenantId == userConnected.tenantId && a.intUrlModuleTypeId == 4);
            // Same as a not-null check. With no configured service row, the else branch below uses
            // the local status instead.
            if (url_webservices is null == false)
            {
                var url = db.Get<intParameterUrlWebService>(u => u.intUrlWebServicesId == url_webservices.intUrlWebServicesId && u.tenantId == userConnected.tenantId);
                if (url != null)
                {
                    // Only the configured parameter value, URL-encoded, forms the key that is
                    // placed in the query string.
                    var key = WebUtility.UrlEncode($"{url.parameterValue}");
                    var req_url = $"{key}";
                    // GetValueOrDefault sends 0 when impOrderId is null. The check below stops
                    // that request from being made at all.
                    var request = new BodyGetStatusOrderBELNEREN
                    {
                        cOrderId = order.impOrderId.GetValueOrDefault(),
                        type = 1
                    };
                    // An order with no impOrderId, or an impOrderId of 0, cannot be tracked
                    // remotely. The user sees a message and the page is popped.
                    if (order.impOrderId != null && order.impOrderId != 0)
                    {
                        // The loading dialog is disposed once the awaited post completes, so it
                        // covers only the network call.
                        using (UserDialogs.Instance.Loading(WaitInfo))
                            response_status_order_info = await RestClient.PostObjectByTenant<SaveOrderStatusResult>($"{url_get_status}{req_url}", request, userConnected.userName, userConnected.password);
                        // If the response is missing or Result is empty, GetListStatus is not
                        // called. The step properties then keep whatever they held before, which
                        // is null on a first visit.
                        if (response_status_order_info != null)
                        {
                            if (response_status_order_info.Result.Count > 0)
                            {
                                // Only the first status entry is used, even when the service
                                // returns several.
                                status_info_order = response_status_order_info.Result.FirstOrDefault()
                                ;
                                GetListStatus();
                            }
                        }
                    }
                    else
                    {
                        MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", ErrorTrackingNotShow, "belneren_basic_icons_line_arrow_right");
                        await messageBox.Show();

                        // Resets the guard that Back checks. Here it is reset before the pop,
                        // while in the branch below it is reset after.
                        status = 0;
                        await CoreMethods.PopPageModel();
                    }
                }
                else
                {
                    MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", ErrorTrackingNotShow, "belneren_basic_icons_line_arrow_right");
                    await messageBox.Show();
                    await CoreMethods.PopPageModel();
                    status = 0;
                }
            }
            else
            {
                // Local fallback mapping: Confirmed gives 0, Prepared gives 1, Invoiced gives 3,
                // Received gives 5, and any other value gives 0. Ids 2 and 4 can therefore only
                // come from the remote service.
                switch (order.orderStatusId)
                {
                    case (int)OrderStatus.Confirmed:
                        status_info_order = new StatusOrderBELNEREN()
                        {
                            cProcessStatusId = 0
                        };
                        break;

                    case (int)OrderStatus.Prepared:
                        status_info_order = new StatusOrderBELNEREN()
                        {
                            cProcessStatusId = 1
                        };
                        break;

                    case (int)OrderStatus.Invoiced:
                        status_info_order = new StatusOrderBELNEREN()
                        {
                            cProcessStatusId = 3
                        };
                        break;

                    case (int)OrderStatus.Received:
                        status_info_order = new StatusOrderBELNEREN()
                        {
                            cProcessStatusId = 5
                        };
                        break;

                    default:
                        status_info_order = new StatusOrderBELNEREN()
                        {
                            cProcessStatusId = 0
                        };
                        break;
                }
                GetListStatus();
            }
        }
        #endregion

        /// <summary>
        /// Every image is a comparison against one id. For example, id 3 gives procesado_done,
        /// empaquetado_done and enviado_in_progress, then entregado_pending, with arrows one and
        /// two done and arrow three pending.
        /// </summary>
        void GetListStatus()
        {
            status_procesado = new StatusOrder
            {
                Title = OrdenConfirmStatusTitle,
                Image = status_info_order.cProcessStatusId == 0 ? "procesado_in_progress" : "procesado_done",
                Description = OrdenProssesDescription
            };

            status_empaquetado = new StatusOrder
            {
                Title = OrdenPreparedStatusTitle,
                Description = OrdenPreparedDescription,
                Image = status_info_order.cProcessStatusId == 1 ? "empaquetado_in_progress" : (status_info_order.cProcessStatusId < 1) ? "empaquetado_pending" : "empaquetado_done"
            };

            status_enviado = new StatusOrder
            {
                Title = InvoicedStatusTitle,
                Description = InvoicedDescription,
                Image = status_info_order.cProcessStatusId == 3 ? "enviado_in_progress" : (status_info_order.cProcessStatusId < 3) ? "enviado_pending" : "enviado_done"
            };

            status_entregado = new StatusOrder
            {
                Title = SussefullStatusTitle,
                Description = SussefullDescription,
                Image = status_info_order.cProcessStatusId == 5 ? "entregado_done" : (status_info_order.cProcessStatusId < 5) ? "entregado_pending" : "entregado_done"
            };

            // Each arrow turns done once the id passes the step before it: above 0, above 1 and
            // above 3. With id 4, all three arrows are done but delivery is still pending.
            arrow_one = (status_info_order.cProcessStatusId > 0 ? "arrow_done" : "arrow_pending");
            arrow_two = (status_info_order.cProcessStatusId > 1 ? "arrow_done" : "arrow_pending");
            arrow_three = (status_info_order.cProcessStatusId > 3 ? "arrow_done" : "arrow_pending");
        }

        #region "Commands"
        /// <summary>
        /// status works as a re-entry guard. It is set to 1 while the pop runs, so repeated back
        /// taps do nothing until it returns to 0.
        /// </summary>
        async Task Back()
        {
            if (status == 0)
            {
                try
                {
                    status = 1;
                    await CoreMethods.PopPageModel();
                    status = 0;
                }
                catch (Exception ex)
                {
                    // If the pop throws, the user sees a generic message, the exception is
                    // reported through App Center Crashes, and the guard is cleared so a later tap
                    // can try again.
                    MessageBox messageBox = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                    await messageBox.Show();

                    Crashes.TrackError(ex);
                    status = 0;
                }
            }
        }
        #endregion
    }
}
