/*
 * Holds one record of tenant and payment-gateway fields as plain properties, and each setter
 * stores the new value and raises PropertyChanged only when it differs from the stored one.
 * Listeners such as data bindings therefore hear about real changes only, with the property's own
 * name as the argument.
 */
using System;
using System.ComponentModel;

namespace Renmetor.Modelo
{
    public class vw_paymentGatewayByTenant : BaseModel, INotifyPropertyChanged
    {
        private int paymentGatewayTenantXrefIdvalue;
        public int paymentGatewayTenantXrefId
        {
            get { return this.paymentGatewayTenantXrefIdvalue; }
            set
            {
                // Skipping equal values stops redundant notifications, so a listener that writes
                // the value back cannot loop.
                if (paymentGatewayTenantXrefIdvalue == value)
                    return;
                paymentGatewayTenantXrefIdvalue = value;
                // The string must match the property name exactly, or listeners filtering by name
                // will miss the change.
                OnPropertyChanged("paymentGatewayTenantXrefId");
            }
        }

        private int? paymentGatewayIdvalue;
        public int? paymentGatewayId
        {
            get { return this.paymentGatewayIdvalue; }
            set
            {
                // For int? the comparison is lifted, so null equals null and null never equals a
                // number: null to 5 notifies once, and setting 5 again notifies nothing.
                if (paymentGatewayIdvalue == value)
                    return;
                paymentGatewayIdvalue = value;
                OnPropertyChanged("paymentGatewayId");
            }
        }

        private int tenantIdvalue;
        public int tenantId
        {
            get { return this.tenantIdvalue; }
            set
            {
                if (tenantIdvalue == value)
                    return;
                tenantIdvalue = value;
                OnPropertyChanged("tenantId");
            }
        }

        private string paymentGatewayCodevalue;
        public string paymentGatewayCode
        {
            get { return this.paymentGatewayCodevalue; }
            set
            {
                // String == compares contents ordinally, so an equal but separate string raises no
                // notification.
                if (paymentGatewayCodevalue == value)
                    return;
                paymentGatewayCodevalue = value;
                OnPropertyChanged("paymentGatewayCode");
            }
        }

        private string paymentGatewayNamevalue;
        public string paymentGatewayName
        {
            get { return this.paymentGatewayNamevalue; }
            set
            {
                if (paymentGatewayNamevalue == value)
                    return;
                paymentGatewayNamevalue = value;
                OnPropertyChanged("paymentGatewayName");
            }
        }

        private bool activevalue;
        public bool active
        {
            get { return this.activevalue; }
            set
            {
                if (activevalue == value)
                    return;
                activevalue = value;
                OnPropertyChanged("active");
            }
        }

        private bool? activePaymentGatewayvalue;
        public bool? activePaymentGateway
        {
            get { return this.activePaymentGatewayvalue; }
            set
            {
                if (activePaymentGatewayvalue == value)
                    return;
                activePaymentGatewayvalue = value;
                OnPropertyChanged("activePaymentGateway");
            }
        }

        private DateTime? modifyDateTimevalue;
        public DateTime? modifyDateTime
        {
            get { return this.modifyDateTimevalue; }
            set
            {
                // Unlike insertDateTime, this may stay null, so it can be unset while the insert
                // time always holds a value.
                if (modifyDateTimevalue == value)
                    return;
                modifyDateTimevalue = value;
                OnPropertyChanged("modifyDateTime");
            }
        }

        private DateTime insertDateTimevalue;
        public DateTime insertDateTime
        {
            get { return this.insertDateTimevalue; }
            set
            {
                if (insertDateTimevalue == value)
                    return;
                insertDateTimevalue = value;
                OnPropertyChanged("insertDateTime");
            }
        }

        /// <summary>
        /// Keeps the subscriber list out of serializers that honour NonSerialized, so serializing
        /// this object does not drag its listeners along.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        //methods
        public virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so this check avoids a
            // NullReferenceException. Being virtual, derived classes can change how notification
            // happens.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
