namespace Renmetor.Droid.Pagadito {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="wspgBinding", Namespace="urn:https://sandbox.pagadito.com/comercios/wspg/charges")]
    public class PagaditoSoapClient : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback connectOperationCompleted;
        
        private System.Threading.SendOrPostCallback exec_transOperationCompleted;
        
        private System.Threading.SendOrPostCallback multi_exec_transOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_statusOperationCompleted;
        
        private System.Threading.SendOrPostCallback multi_get_statusOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_status_multiple_tokensOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_exchange_rateOperationCompleted;
        
        private System.Threading.SendOrPostCallback authorizationOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_oauth_tokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback authorization_recurring_paymentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_oauth_recurring_payments_tokenOperationCompleted;
        
        private System.Threading.SendOrPostCallback get_pending_statusOperationCompleted;
        
        private System.Threading.SendOrPostCallback recurring_paymentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback cancel_pendingOperationCompleted;
        
        private System.Threading.SendOrPostCallback validate_oauth_tokenOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public PagaditoSoapClient() {
            this.Url = "https://sandbox.pagadito.com/comercios/wspg/charges.php";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }

        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event connectCompletedEventHandler connectCompleted;
        
        public event exec_transCompletedEventHandler exec_transCompleted;
        
        public event multi_exec_transCompletedEventHandler multi_exec_transCompleted;
        
        public event get_statusCompletedEventHandler get_statusCompleted;
        
        public event multi_get_statusCompletedEventHandler multi_get_statusCompleted;
        
        public event get_status_multiple_tokensCompletedEventHandler get_status_multiple_tokensCompleted;
        
        public event get_exchange_rateCompletedEventHandler get_exchange_rateCompleted;
        
        public event authorizationCompletedEventHandler authorizationCompleted;
        
        public event get_oauth_tokenCompletedEventHandler get_oauth_tokenCompleted;
        
        public event authorization_recurring_paymentsCompletedEventHandler authorization_recurring_paymentsCompleted;
        
        public event get_oauth_recurring_payments_tokenCompletedEventHandler get_oauth_recurring_payments_tokenCompleted;
        
        public event get_pending_statusCompletedEventHandler get_pending_statusCompleted;
        
        public event recurring_paymentsCompletedEventHandler recurring_paymentsCompleted;
        
        public event cancel_pendingCompletedEventHandler cancel_pendingCompleted;
        
        public event validate_oauth_tokenCompletedEventHandler validate_oauth_tokenCompleted;
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#connect", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string connect(string uid, string wsk, string format_return) {
            object[] results = this.Invoke("connect", new object[] {
                        uid,
                        wsk,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void connectAsync(string uid, string wsk, string format_return) {
            this.connectAsync(uid, wsk, format_return, null);
        }
        
        public void connectAsync(string uid, string wsk, string format_return, object userState) {
            if ((this.connectOperationCompleted == null)) {
                this.connectOperationCompleted = new System.Threading.SendOrPostCallback(this.OnconnectOperationCompleted);
            }
            this.InvokeAsync("connect", new object[] {
                        uid,
                        wsk,
                        format_return}, this.connectOperationCompleted, userState);
        }
        
        private void OnconnectOperationCompleted(object arg) {
            if ((this.connectCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.connectCompleted(this, new connectCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#exec_trans", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string exec_trans(string token, string ern, string amount, string details, string format_return, string currency, string custom_params, string allow_pending_payments) {
            object[] results = this.Invoke("exec_trans", new object[] {
                        token,
                        ern,
                        amount,
                        details,
                        format_return,
                        currency,
                        custom_params,
                        allow_pending_payments});
            return ((string)(results[0]));
        }
        
        public void exec_transAsync(string token, string ern, string amount, string details, string format_return, string currency, string custom_params, string allow_pending_payments) {
            this.exec_transAsync(token, ern, amount, details, format_return, currency, custom_params, allow_pending_payments, null);
        }
        
        public void exec_transAsync(string token, string ern, string amount, string details, string format_return, string currency, string custom_params, string allow_pending_payments, object userState) {
            if ((this.exec_transOperationCompleted == null)) {
                this.exec_transOperationCompleted = new System.Threading.SendOrPostCallback(this.Onexec_transOperationCompleted);
            }
            this.InvokeAsync("exec_trans", new object[] {
                        token,
                        ern,
                        amount,
                        details,
                        format_return,
                        currency,
                        custom_params,
                        allow_pending_payments}, this.exec_transOperationCompleted, userState);
        }
        
        private void Onexec_transOperationCompleted(object arg) {
            if ((this.exec_transCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.exec_transCompleted(this, new exec_transCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#multi_exec_trans", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string multi_exec_trans(string token, string charges, string format_return, string currency, string allow_pending_payments) {
            object[] results = this.Invoke("multi_exec_trans", new object[] {
                        token,
                        charges,
                        format_return,
                        currency,
                        allow_pending_payments});
            return ((string)(results[0]));
        }
        
        public void multi_exec_transAsync(string token, string charges, string format_return, string currency, string allow_pending_payments) {
            this.multi_exec_transAsync(token, charges, format_return, currency, allow_pending_payments, null);
        }
        
        public void multi_exec_transAsync(string token, string charges, string format_return, string currency, string allow_pending_payments, object userState) {
            if ((this.multi_exec_transOperationCompleted == null)) {
                this.multi_exec_transOperationCompleted = new System.Threading.SendOrPostCallback(this.Onmulti_exec_transOperationCompleted);
            }
            this.InvokeAsync("multi_exec_trans", new object[] {
                        token,
                        charges,
                        format_return,
                        currency,
                        allow_pending_payments}, this.multi_exec_transOperationCompleted, userState);
        }
        
        private void Onmulti_exec_transOperationCompleted(object arg) {
            if ((this.multi_exec_transCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.multi_exec_transCompleted(this, new multi_exec_transCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#get_status", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_status(string token, string token_trans, string format_return) {
            object[] results = this.Invoke("get_status", new object[] {
                        token,
                        token_trans,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void get_statusAsync(string token, string token_trans, string format_return) {
            this.get_statusAsync(token, token_trans, format_return, null);
        }
        
        public void get_statusAsync(string token, string token_trans, string format_return, object userState) {
            if ((this.get_statusOperationCompleted == null)) {
                this.get_statusOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_statusOperationCompleted);
            }
            this.InvokeAsync("get_status", new object[] {
                        token,
                        token_trans,
                        format_return}, this.get_statusOperationCompleted, userState);
        }
        
        private void Onget_statusOperationCompleted(object arg) {
            if ((this.get_statusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_statusCompleted(this, new get_statusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#multi_get_status", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string multi_get_status(string token, string token_trans, string format_return) {
            object[] results = this.Invoke("multi_get_status", new object[] {
                        token,
                        token_trans,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void multi_get_statusAsync(string token, string token_trans, string format_return) {
            this.multi_get_statusAsync(token, token_trans, format_return, null);
        }
        
        public void multi_get_statusAsync(string token, string token_trans, string format_return, object userState) {
            if ((this.multi_get_statusOperationCompleted == null)) {
                this.multi_get_statusOperationCompleted = new System.Threading.SendOrPostCallback(this.Onmulti_get_statusOperationCompleted);
            }
            this.InvokeAsync("multi_get_status", new object[] {
                        token,
                        token_trans,
                        format_return}, this.multi_get_statusOperationCompleted, userState);
        }
        
        private void Onmulti_get_statusOperationCompleted(object arg) {
            if ((this.multi_get_statusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.multi_get_statusCompleted(this, new multi_get_statusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#get_status_multiple_tokens", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_status_multiple_tokens(string token, string token_trans, string format_return) {
            object[] results = this.Invoke("get_status_multiple_tokens", new object[] {
                        token,
                        token_trans,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void get_status_multiple_tokensAsync(string token, string token_trans, string format_return) {
            this.get_status_multiple_tokensAsync(token, token_trans, format_return, null);
        }
        
        public void get_status_multiple_tokensAsync(string token, string token_trans, string format_return, object userState) {
            if ((this.get_status_multiple_tokensOperationCompleted == null)) {
                this.get_status_multiple_tokensOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_status_multiple_tokensOperationCompleted);
            }
            this.InvokeAsync("get_status_multiple_tokens", new object[] {
                        token,
                        token_trans,
                        format_return}, this.get_status_multiple_tokensOperationCompleted, userState);
        }
        
        private void Onget_status_multiple_tokensOperationCompleted(object arg) {
            if ((this.get_status_multiple_tokensCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_status_multiple_tokensCompleted(this, new get_status_multiple_tokensCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#get_exchange_rate", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_exchange_rate(string token, string currency, string format_return) {
            object[] results = this.Invoke("get_exchange_rate", new object[] {
                        token,
                        currency,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void get_exchange_rateAsync(string token, string currency, string format_return) {
            this.get_exchange_rateAsync(token, currency, format_return, null);
        }
        
        public void get_exchange_rateAsync(string token, string currency, string format_return, object userState) {
            if ((this.get_exchange_rateOperationCompleted == null)) {
                this.get_exchange_rateOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_exchange_rateOperationCompleted);
            }
            this.InvokeAsync("get_exchange_rate", new object[] {
                        token,
                        currency,
                        format_return}, this.get_exchange_rateOperationCompleted, userState);
        }
        
        private void Onget_exchange_rateOperationCompleted(object arg) {
            if ((this.get_exchange_rateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_exchange_rateCompleted(this, new get_exchange_rateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#authorization", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string authorization(string token, string permissions, string format_return) {
            object[] results = this.Invoke("authorization", new object[] {
                        token,
                        permissions,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void authorizationAsync(string token, string permissions, string format_return) {
            this.authorizationAsync(token, permissions, format_return, null);
        }
        
        public void authorizationAsync(string token, string permissions, string format_return, object userState) {
            if ((this.authorizationOperationCompleted == null)) {
                this.authorizationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnauthorizationOperationCompleted);
            }
            this.InvokeAsync("authorization", new object[] {
                        token,
                        permissions,
                        format_return}, this.authorizationOperationCompleted, userState);
        }
        
        private void OnauthorizationOperationCompleted(object arg) {
            if ((this.authorizationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.authorizationCompleted(this, new authorizationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#get_oauth_token", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_oauth_token(string token, string token_auth, string format_return) {
            object[] results = this.Invoke("get_oauth_token", new object[] {
                        token,
                        token_auth,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void get_oauth_tokenAsync(string token, string token_auth, string format_return) {
            this.get_oauth_tokenAsync(token, token_auth, format_return, null);
        }
        
        public void get_oauth_tokenAsync(string token, string token_auth, string format_return, object userState) {
            if ((this.get_oauth_tokenOperationCompleted == null)) {
                this.get_oauth_tokenOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_oauth_tokenOperationCompleted);
            }
            this.InvokeAsync("get_oauth_token", new object[] {
                        token,
                        token_auth,
                        format_return}, this.get_oauth_tokenOperationCompleted, userState);
        }
        
        private void Onget_oauth_tokenOperationCompleted(object arg) {
            if ((this.get_oauth_tokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_oauth_tokenCompleted(this, new get_oauth_tokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#authorization_recurring_payments", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string authorization_recurring_payments(string token, string permissions, string pending_charges, string currency, string format_return, string allow_pending_payments, string custom_params) {
            object[] results = this.Invoke("authorization_recurring_payments", new object[] {
                        token,
                        permissions,
                        pending_charges,
                        currency,
                        format_return,
                        allow_pending_payments,
                        custom_params});
            return ((string)(results[0]));
        }
        
        public void authorization_recurring_paymentsAsync(string token, string permissions, string pending_charges, string currency, string format_return, string allow_pending_payments, string custom_params) {
            this.authorization_recurring_paymentsAsync(token, permissions, pending_charges, currency, format_return, allow_pending_payments, custom_params, null);
        }
        
        public void authorization_recurring_paymentsAsync(string token, string permissions, string pending_charges, string currency, string format_return, string allow_pending_payments, string custom_params, object userState) {
            if ((this.authorization_recurring_paymentsOperationCompleted == null)) {
                this.authorization_recurring_paymentsOperationCompleted = new System.Threading.SendOrPostCallback(this.Onauthorization_recurring_paymentsOperationCompleted);
            }
            this.InvokeAsync("authorization_recurring_payments", new object[] {
                        token,
                        permissions,
                        pending_charges,
                        currency,
                        format_return,
                        allow_pending_payments,
                        custom_params}, this.authorization_recurring_paymentsOperationCompleted, userState);
        }
        
        private void Onauthorization_recurring_paymentsOperationCompleted(object arg) {
            if ((this.authorization_recurring_paymentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.authorization_recurring_paymentsCompleted(this, new authorization_recurring_paymentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#get_oauth_recurring_payments_token", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_oauth_recurring_payments_token(string token, string token_auth, string format_return) {
            object[] results = this.Invoke("get_oauth_recurring_payments_token", new object[] {
                        token,
                        token_auth,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void get_oauth_recurring_payments_tokenAsync(string token, string token_auth, string format_return) {
            this.get_oauth_recurring_payments_tokenAsync(token, token_auth, format_return, null);
        }
        
        public void get_oauth_recurring_payments_tokenAsync(string token, string token_auth, string format_return, object userState) {
            if ((this.get_oauth_recurring_payments_tokenOperationCompleted == null)) {
                this.get_oauth_recurring_payments_tokenOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_oauth_recurring_payments_tokenOperationCompleted);
            }
            this.InvokeAsync("get_oauth_recurring_payments_token", new object[] {
                        token,
                        token_auth,
                        format_return}, this.get_oauth_recurring_payments_tokenOperationCompleted, userState);
        }
        
        private void Onget_oauth_recurring_payments_tokenOperationCompleted(object arg) {
            if ((this.get_oauth_recurring_payments_tokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_oauth_recurring_payments_tokenCompleted(this, new get_oauth_recurring_payments_tokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#get_pending_status", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string get_pending_status(string token, string token_pending, string format_return) {
            object[] results = this.Invoke("get_pending_status", new object[] {
                        token,
                        token_pending,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void get_pending_statusAsync(string token, string token_pending, string format_return) {
            this.get_pending_statusAsync(token, token_pending, format_return, null);
        }
        
        public void get_pending_statusAsync(string token, string token_pending, string format_return, object userState) {
            if ((this.get_pending_statusOperationCompleted == null)) {
                this.get_pending_statusOperationCompleted = new System.Threading.SendOrPostCallback(this.Onget_pending_statusOperationCompleted);
            }
            this.InvokeAsync("get_pending_status", new object[] {
                        token,
                        token_pending,
                        format_return}, this.get_pending_statusOperationCompleted, userState);
        }
        
        private void Onget_pending_statusOperationCompleted(object arg) {
            if ((this.get_pending_statusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.get_pending_statusCompleted(this, new get_pending_statusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#recurring_payments", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string recurring_payments(string token, string oauth_token, string pending_charges, string currency, string format_return, string custom_params) {
            object[] results = this.Invoke("recurring_payments", new object[] {
                        token,
                        oauth_token,
                        pending_charges,
                        currency,
                        format_return,
                        custom_params});
            return ((string)(results[0]));
        }
        
        public void recurring_paymentsAsync(string token, string oauth_token, string pending_charges, string currency, string format_return, string custom_params) {
            this.recurring_paymentsAsync(token, oauth_token, pending_charges, currency, format_return, custom_params, null);
        }
        
        public void recurring_paymentsAsync(string token, string oauth_token, string pending_charges, string currency, string format_return, string custom_params, object userState) {
            if ((this.recurring_paymentsOperationCompleted == null)) {
                this.recurring_paymentsOperationCompleted = new System.Threading.SendOrPostCallback(this.Onrecurring_paymentsOperationCompleted);
            }
            this.InvokeAsync("recurring_payments", new object[] {
                        token,
                        oauth_token,
                        pending_charges,
                        currency,
                        format_return,
                        custom_params}, this.recurring_paymentsOperationCompleted, userState);
        }
        
        private void Onrecurring_paymentsOperationCompleted(object arg) {
            if ((this.recurring_paymentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.recurring_paymentsCompleted(this, new recurring_paymentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#cancel_pending", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string cancel_pending(string token, string token_pending, string format_return) {
            object[] results = this.Invoke("cancel_pending", new object[] {
                        token,
                        token_pending,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void cancel_pendingAsync(string token, string token_pending, string format_return) {
            this.cancel_pendingAsync(token, token_pending, format_return, null);
        }
        
        public void cancel_pendingAsync(string token, string token_pending, string format_return, object userState) {
            if ((this.cancel_pendingOperationCompleted == null)) {
                this.cancel_pendingOperationCompleted = new System.Threading.SendOrPostCallback(this.Oncancel_pendingOperationCompleted);
            }
            this.InvokeAsync("cancel_pending", new object[] {
                        token,
                        token_pending,
                        format_return}, this.cancel_pendingOperationCompleted, userState);
        }
        
        private void Oncancel_pendingOperationCompleted(object arg) {
            if ((this.cancel_pendingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cancel_pendingCompleted(this, new cancel_pendingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:ws#validate_oauth_token", RequestNamespace="urn:wspg", ResponseNamespace="urn:wspg")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public string validate_oauth_token(string token, string oauth_token, string format_return) {
            object[] results = this.Invoke("validate_oauth_token", new object[] {
                        token,
                        oauth_token,
                        format_return});
            return ((string)(results[0]));
        }
        
        public void validate_oauth_tokenAsync(string token, string oauth_token, string format_return) {
            this.validate_oauth_tokenAsync(token, oauth_token, format_return, null);
        }
        
        public void validate_oauth_tokenAsync(string token, string oauth_token, string format_return, object userState) {
            if ((this.validate_oauth_tokenOperationCompleted == null)) {
                this.validate_oauth_tokenOperationCompleted = new System.Threading.SendOrPostCallback(this.Onvalidate_oauth_tokenOperationCompleted);
            }
            this.InvokeAsync("validate_oauth_token", new object[] {
                        token,
                        oauth_token,
                        format_return}, this.validate_oauth_tokenOperationCompleted, userState);
        }
        
        private void Onvalidate_oauth_tokenOperationCompleted(object arg) {
            if ((this.validate_oauth_tokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.validate_oauth_tokenCompleted(this, new validate_oauth_tokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
