/*
 * Holds one address of a contact and raises INotifyPropertyChanged events so that bound views
 * update. Every property wraps a private field with a setter that skips equal values, stores the
 * new one and then announces it by name. Beside the stored ids it carries display names, a tariff
 * id and selection state. isSelected feeds two read-only colour strings, and one of them reads
 * from the application's resources, so it depends on a running Xamarin.Forms application when it
 * is read.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace Renmetor.Modelo.SQL
{
    public class contactAddress : BaseModel, INotifyPropertyChanged
    {

        /// <summary>
        /// Backing fields for the bindable properties below. Only the setters raise
        /// PropertyChanged, so assigning a field directly would leave bound views stale.
        /// </summary>
        int _contactAddressId;
        int _contactAddressTypeId;
        int _contactId;
        string _name;
        string _addressLine;
        string _addressLine2;
        string _addressLine3;
        /// <summary>
        /// city, state, country and region are nullable ints. A null id and 0 compare unequal, so a
        /// change from null to 0 still raises a notification.
        /// </summary>
        int? _city;
        int? _state;
        string _countryCode;
        int? _country;
        int? _region;
        string _postalCode;
        /// <summary>
        /// These are nullable doubles. A setter that receives NaN raises the event on every call,
        /// because NaN never compares equal to itself, even when both sides hold NaN.
        /// </summary>
        double? _longitude;
        double? _latitude;
        bool _active;
        int _tenantId;
        int? _updatedById;
        int _createdById;
        DateTime? _modifyDateTime;
        DateTime _insertDateTime;
        /// <summary>
        /// Display names and UI state kept beside the stored ids. _nameCountry, _nameState and
        /// _nameCity are separate from country, state and city, so changing an id does not refresh
        /// its name.
        /// </summary>
        string _nameCountry;
        string _nameState;
        string _nameCity;
        int? _genTariffsId;
        bool _validateArea;
        /// <summary>
        /// Drives colorBorder and colorTitle, which have no fields of their own.
        /// </summary>
        bool _isSelected;

        /// <summary>
        /// Each int property follows the same pattern. An equal value returns early with no event.
        /// A new value is stored first and then announced, so a listener that reads the property
        /// inside its handler sees the new value.
        /// </summary>
        public int contactAddressId
        {
            get { return _contactAddressId; }

            set
            {
                if (_contactAddressId == value)
                {
                    return;
                }
                _contactAddressId = value;
                OnPropertyChanged(nameof(contactAddressId));
            }

        }
        public int contactAddressTypeId
        {
            get { return _contactAddressTypeId; }

            set
            {
                if (_contactAddressTypeId == value)
                {
                    return;
                }
                _contactAddressTypeId = value;
                OnPropertyChanged(nameof(contactAddressTypeId));
            }
        }
        public int contactId
        {
            get { return _contactId; }

            set
            {
                if (_contactId == value)
                {
                    return;
                }
                _contactId = value;
                OnPropertyChanged(nameof(contactId));
            }
        }
        /// <summary>
        /// String setters use ordinal equality, so case matters: changing "Calle" to "calle" raises
        /// the event, while assigning null over null raises nothing.
        /// </summary>
        public string name
        {
            get { return _name; }

            set
            {
                if (String.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }
                _name = value;
                OnPropertyChanged(nameof(name));
            }
        }
        public string addressLine
        {
            get { return _addressLine; }

            set
            {
                if (String.Equals(_addressLine, value, StringComparison.Ordinal))
                {
                    return;
                }
                _addressLine = value;
                OnPropertyChanged(nameof(addressLine));
            }
        }
        public string addressLine2
        {
            get { return _addressLine2; }

            set
            {
                if (String.Equals(_addressLine2, value, StringComparison.Ordinal))
                {
                    return;
                }
                _addressLine2 = value;
                OnPropertyChanged(nameof(addressLine2));
            }
        }
        public string addressLine3
        {
            get { return _addressLine3; }

            set
            {
                if (String.Equals(_addressLine3, value, StringComparison.Ordinal))
                {
                    return;
                }
                _addressLine3 = value;
                OnPropertyChanged(nameof(addressLine3));
            }
        }
        public int? city
        {
            get { return _city; }

            set
            {
                if (_city == value)
                {
                    return;
                }
                _city = value;
                OnPropertyChanged(nameof(city));
            }
        }
        public int? state
        {
            get { return _state; }

            set
            {
                if (_state == value)
                {
                    return;
                }
                _state = value;
                OnPropertyChanged(nameof(state));
            }
        }
        public string countryCode
        {
            get { return _countryCode; }

            set
            {
                if (String.Equals(_countryCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _countryCode = value;
                OnPropertyChanged(nameof(countryCode));
            }
        }
        /// <summary>
        /// country holds an id and countryCode holds text. The class keeps no link between them, so
        /// setting one leaves the other as it was.
        /// </summary>
        public int? country
        {
            get { return _country; }

            set
            {
                if (_country == value)
                {
                    return;
                }
                _country = value;
                OnPropertyChanged(nameof(country));
            }
        }
        public int? region
        {
            get { return _region; }

            set
            {
                if (_region == value)
                {
                    return;
                }
                _region = value;
                OnPropertyChanged(nameof(region));
            }
        }
        public string postalCode
        {
            get { return _postalCode; }

            set
            {
                if (String.Equals(_postalCode, value, StringComparison.Ordinal))
                {
                    return;
                }
                _postalCode = value;
                OnPropertyChanged(nameof(postalCode));
            }
        }
        public double? longitude
        {
            get { return _longitude; }

            set
            {
                if (_longitude == value)
                {
                    return;
                }
                _longitude = value;
                OnPropertyChanged(nameof(longitude));
            }
        }
        public double? latitude
        {
            get { return _latitude; }

            set
            {
                if (_latitude == value)
                {
                    return;
                }
                _latitude = value;
                OnPropertyChanged(nameof(latitude));
            }
        }
        /// <summary>
        /// active, tenantId and the audit ids use the same guard. Filling them one by one after
        /// construction raises one event for each value that changes.
        /// </summary>
        public bool active
        {
            get { return _active; }

            set
            {
                if (_active == value)
                {
                    return;
                }
                _active = value;
                OnPropertyChanged(nameof(active));
            }
        }
        public int tenantId
        {
            get { return _tenantId; }

            set
            {
                if (_tenantId == value)
                {
                    return;
                }
                _tenantId = value;
                OnPropertyChanged(nameof(tenantId));
            }
        }
        public int? updatedById
        {
            get { return _updatedById; }

            set
            {
                if (_updatedById == value)
                {
                    return;
                }
                _updatedById = value;
                OnPropertyChanged(nameof(updatedById));
            }
        }
        public int createdById
        {
            get { return _createdById; }

            set
            {
                if (_createdById == value)
                {
                    return;
                }
                _createdById = value;
                OnPropertyChanged(nameof(createdById));
            }
        }
        /// <summary>
        /// DateTime? compares by value, and null against null counts as equal. Two DateTime values
        /// with the same ticks but a different Kind also compare equal, so that change raises
        /// nothing.
        /// </summary>
        public DateTime? modifyDateTime
        {
            get { return _modifyDateTime; }

            set
            {
                if (_modifyDateTime == value)
                {
                    return;
                }
                _modifyDateTime = value;
                OnPropertyChanged(nameof(modifyDateTime));
            }
        }
        public DateTime insertDateTime
        {
            get { return _insertDateTime; }

            set
            {
                if (_insertDateTime == value)
                {
                    return;
                }
                _insertDateTime = value;
                OnPropertyChanged(nameof(insertDateTime));
            }
        }

        // Propiedades auxiliares
        public string nameCountry
        {
            get { return _nameCountry; }
            set
            {
                if (String.Equals(_nameCountry, value, StringComparison.Ordinal))
                {
                    return;
                }
                _nameCountry = value;
                OnPropertyChanged(nameof(nameCountry));
            }
        }

        public string nameState
        {
            get { return _nameState; }
            set
            {
                if (String.Equals(_nameState, value, StringComparison.Ordinal))
                {
                    return;
                }
                _nameState = value;
                OnPropertyChanged(nameof(nameState));
            }
        }

        public string nameCity
        {
            get { return _nameCity; }
            set
            {
                if (String.Equals(_nameCity, value, StringComparison.Ordinal))
                {
                    return;
                }
                _nameCity = value;
                OnPropertyChanged(nameof(nameCity));
            }
        }

        /// <summary>
        /// genTariffsId has the same name and type as the key property of genTariffs. Nothing in
        /// this class checks that the id exists.
        /// </summary>
        public int? genTariffsId
        {
            get { return _genTariffsId; }
            set
            {
                if (_genTariffsId == value)
                {
                    return;
                }
                _genTariffsId = value;
                OnPropertyChanged(nameof(genTariffsId));
            }

        }

        /// <summary>
        /// A plain notifying flag. No code in this class reads it.
        /// </summary>
        public bool validateArea
        {
            get { return _validateArea; }

            set
            {
                if (_validateArea == value)
                {
                    return;
                }
                _validateArea = value;
                OnPropertyChanged(nameof(validateArea));
            }
        }

        public bool isSelected
        {
            get { return _isSelected; }

            // Raises three notifications for one change: the two computed colours first, then
            // isSelected. Their getters depend on this value and they have no setter that could
            // announce them.
            set
            {
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged(nameof(colorBorder));
                OnPropertyChanged(nameof(colorTitle));
                OnPropertyChanged(nameof(isSelected));
            }
        }

        /// <summary>
        /// Returns a colour as text: "Black" when selected, otherwise the fixed hex value. It is
        /// computed from isSelected on every read and never cached.
        /// </summary>
        public string colorBorder {

            get {
                if (isSelected)
                    return "Black";
                else {
                   return "#B7C6CE";
                }
            
            }
        }

        public string colorTitle
        {

            get
            {
                // While selected, reads the StringAppColor resource on every call.
                // Application.Current must exist and its resources must hold that key at that
                // moment. The value comes back through ToString, whatever type it holds.
                if (isSelected)
                    return Application.Current.Resources["StringAppColor"].ToString();
                else
                {
                    return "Black";
                }

            }
        }

        /// <summary>
        /// Every setter above raises this event with the property's name taken from nameof, so
        /// renaming a property keeps the event name in step.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a subclass can add work on each change. The null-conditional call means that
        /// having no subscribers is not an error, and handlers run synchronously on the caller's
        /// thread.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
