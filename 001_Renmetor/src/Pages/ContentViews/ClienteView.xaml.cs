/*
 * Reads a saved "Size" choice from the application's persisted properties and turns it into two
 * font-size strings, a larger TextSize and a smaller TextSize2. Each setter raises PropertyChanged
 * only when its value actually changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews {
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClienteView : ContentView {
		string _SizeText;
		public string SizeText {
			get { return _SizeText; }
			set {
				// Ordinal comparison treats two nulls as equal, so setting null twice raises no
				// notification.
				if (string.Equals(_SizeText, value, StringComparison.Ordinal))
					return;
				_SizeText = value;
				OnPropertyChanged(nameof(SizeText));
			}
		}

		string _TextSize;
		public string TextSize {
			get { return _TextSize; }
			set {
				if (string.Equals(_TextSize, value, StringComparison.Ordinal))
					return;
				_TextSize = value;
				OnPropertyChanged(nameof(TextSize));
			}
		}

		string _TextSize2;
		public string TextSize2 {
			get { return _TextSize2; }
			set {
				if (string.Equals(_TextSize2, value, StringComparison.Ordinal))
					return;
				_TextSize2 = value;
				OnPropertyChanged(nameof(TextSize2));
			}
		}

		public ClienteView() {
			InitializeComponent();

			if (Application.Current.Properties.ContainsKey("Size")) {
				// The "as" cast yields null when the stored value isn't a string.
				SizeText = Application.Current.Properties["Size"] as string;
				// A stored value other than these three leaves both sizes null.
				if (SizeText == "Large") {
					TextSize = "22";
					TextSize2 = "16";
				} else if (SizeText == "Medium") {
					TextSize = "16";
					TextSize2 = "12";
				} else if (SizeText == "Small") {
					TextSize = "12";
					TextSize2 = "10";
				}
			} else {
				TextSize = "16";
				TextSize2 = "12";
			}

		}
	}
}
