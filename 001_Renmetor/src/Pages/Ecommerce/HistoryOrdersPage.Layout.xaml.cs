/*
 * Builds the order history page's view tree in code rather than from markup, with separate phone
 * and tablet layouts. InitializeComponent sets the page's resources, background and padding, then
 * calls both BuildPhoneLayout and BuildTabletLayout, so every control field is filled on either
 * device even though OnIdiom shows only one tree. Each layout is a three-row grid: a header with
 * title and back arrow, a results bar and order list, and a row of action buttons. Controls link
 * to the binding context only through property and command path strings. Small static factories
 * create the pieces both layouts repeat.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

using Renmetor.Controls;
using Renmetor.Converters;
using Renmetor.Language;

namespace Renmetor.Pages.Ecommerce
{ 
	public partial class HistoryOrdersPage : ContentPage 
	{ 
		/// <summary>
		/// These fields stay null until InitializeComponent has run both build methods; the name
		/// registration at its end needs listOrders and listOrdersTablet to be set by then.
		/// </summary>
		private SvgCachedImage back;
		private SvgCachedImage search;
		private SvgCachedImage down;
		private ListView listOrders;
		private RoundedCustomEntry Buscar;
		private Image imgErase;
		private SvgCachedImage backTablet;
		private SvgCachedImage downTablet;
		private ListView listOrdersTablet;


		private void InitializeComponent ()
		{
			// Replaces the page's whole resource dictionary with one holding only the
			// TraslateTextBinding entry.
			Resources = new ResourceDictionary { { "TraslateTextBinding", new TraslateTextBinding () } };
			BackgroundColor = Color.White;
			// Only iOS gets a 25-unit top inset; every other platform gets no padding.
			Padding = Device.RuntimePlatform == Device.iOS ? new Thickness (0, 25, 0, 0) : new Thickness (0);

			// Both initializer values are evaluated here, so both layouts are built whatever the
			// device's idiom.
			Content = new OnIdiom<View>
			{
				Phone = BuildPhoneLayout (),
				Tablet = BuildTabletLayout ()
			};

			// The page model looks the lists up by name.
			var names = new Xamarin.Forms.Internals.NameScope ();
			// Runs after Content is built, because registering the lists earlier would register
			// null.
			Xamarin.Forms.Internals.NameScope.SetNameScope (this, names);
			((Xamarin.Forms.Internals.INameScope)names).RegisterName ("listOrders", listOrders);
			((Xamarin.Forms.Internals.INameScope)names).RegisterName ("listOrdersTablet", listOrdersTablet);
		}

		/// <summary>
		/// Each call makes a new OrderCellTemplate tied to this page. DataTemplate calls this
		/// loader for every cell it creates, so cells share no template instance.
		/// </summary>
		private object LoadPhoneOrderCell ()
		{
			return new OrderCellTemplate { root = this }.LoadDataTemplate ();
		}

		private object LoadTabletOrderCell ()
		{
			return new OrderCellTemplate { root = this }.LoadDataTemplate ();
		}

		/// <summary>
		/// The star rows split whatever height the 60-unit header leaves in an 8:1 ratio. For a
		/// 960-unit page, 900 remain: 800 go to the list area and 100 to the buttons.
		/// </summary>
		private View BuildPhoneLayout ()
		{
			var layout = new Grid ();
			layout.RowDefinitions.Add (new RowDefinition { Height = new GridLength (60) });
			layout.RowDefinitions.Add (new RowDefinition { Height = new GridLength (0.8, GridUnitType.Star) });
			layout.RowDefinitions.Add (new RowDefinition { Height = new GridLength (0.1, GridUnitType.Star) });

			// Title, back arrow and separator all stay in row 0 and overlap; StartAndExpand pins
			// the arrow left and the separator's End option pins it to the row's bottom.
			layout.Children.Add (CreateTitle ());

			back = CreateBackButton ();
			layout.Children.Add (back);

			layout.Children.Add (CreateSeparator (1));

			// Inner rows: 50 for search, 40 for the results bar, and the only star row gives the
			// list all remaining height.
			var content = new Grid ();
			Grid.SetRow (content, 1);
			content.RowDefinitions.Add (new RowDefinition { Height = new GridLength (50) });
			content.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			content.RowDefinitions.Add (new RowDefinition { Height = new GridLength (0.82, GridUnitType.Star) });

			var searchBar = new Grid { ColumnSpacing = 0 };
			searchBar.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			searchBar.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			var searchEntry = new RoundedCustomSearchEntry
			{
				Placeholder = Translate ("SEARCH_ORDEN"),
				HorizontalTextAlignment = TextAlignment.Start,
				HeightRequest = 40,
				Margin = new Thickness (20, 5)
			};
			// Entry.Text binds two-way by default, so typing updates SearchText.
			searchEntry.SetBinding (Entry.TextProperty, "SearchText");
			// Spanning both columns lets the icon in column 1 sit over the right end of the entry.
			Grid.SetColumnSpan (searchEntry, 2);
			searchBar.Children.Add (searchEntry);

			search = new SvgCachedImage
			{
				HeightRequest = 30,
				WidthRequest = 30,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = ImageSource.FromFile ("search_draw.svg"),
				Margin = new Thickness (0, 0, 30, 0)
			};
			Grid.SetColumn (search, 1);
			searchBar.Children.Add (search);

			content.Children.Add (searchBar);

			var resultsBar = new StackLayout
			{
				BackgroundColor = Color.FromHex ("#F8F8FF"),
				Orientation = StackOrientation.Horizontal
			};
			Grid.SetRow (resultsBar, 1);
			resultsBar.Children.Add (CreateResultsLabel (new Thickness (20, 0, 0, 0)));

			var categoryPanel = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness (20, 0)
			};
			var categoryLabel = CreateCategoryLabel ();
			// The phone label follows CategorySelected; the tablet label is fixed text.
			categoryLabel.SetBinding (Label.TextProperty, "CategorySelected");
			categoryPanel.Children.Add (categoryLabel);

			down = CreateDownButton ();
			categoryPanel.Children.Add (down);

			resultsBar.Children.Add (categoryPanel);
			content.Children.Add (resultsBar);

			// CreateOrderList already places the list in row 2 of this inner grid.
			listOrders = CreateOrderList (LoadPhoneOrderCell);
			content.Children.Add (listOrders);

			layout.Children.Add (content);

			layout.Children.Add (CreateActionButtons ());

			return layout;
		}

		/// <summary>
		/// With no fixed row, all three star rows share the height left after the 15-unit top
		/// margin. For 960 units, 945 remain and split 6:80:10, giving about 59, 787.5 and 98.4.
		/// </summary>
		private View BuildTabletLayout ()
		{
			var layout = new Grid { Margin = new Thickness (0, 15, 0, 0) };
			layout.RowDefinitions.Add (new RowDefinition { Height = new GridLength (0.06, GridUnitType.Star) });
			layout.RowDefinitions.Add (new RowDefinition { Height = new GridLength (0.8, GridUnitType.Star) });
			layout.RowDefinitions.Add (new RowDefinition { Height = new GridLength (0.1, GridUnitType.Star) });

			// Title, separator, search panel, search button and back arrow all overlap in row 0.
			layout.Children.Add (CreateTitle ());

			layout.Children.Add (CreateSeparator (2));

			var searchPanel = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			// The tablet search box shows only while ShowSearchBar is true; the search button's
			// SearchBarCommand is bound separately below.
			searchPanel.SetBinding (VisualElement.IsVisibleProperty, "ShowSearchBar");

			var searchBox = new Grid
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness (0, 2)
			};
			// The entry spans both columns and the erase icon sits in the second, which takes 2/11
			// of the width.
			searchBox.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.9, GridUnitType.Star) });
			searchBox.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.2, GridUnitType.Star) });

			Buscar = new RoundedCustomEntry
			{
				TextColor = Color.FromHex ("#232323"),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness (0),
				Placeholder = Translate ("SEARCH_ORDEN")
			};
			// Properties set directly on this entry win over setters in the entryTablet style;
			// SetDynamicResource makes the style follow later replacement of that resource.
			Buscar.SetDynamicResource (VisualElement.StyleProperty, "entryTablet");
			Buscar.SetBinding (Entry.TextProperty, "SearchText");
			Buscar.SetBinding (Entry.FontSizeProperty, "TextSize");
			Grid.SetColumnSpan (Buscar, 2);
			searchBox.Children.Add (Buscar);

			imgErase = new Image
			{
				Source = ImageSource.FromFile ("eliminarX"),
				Margin = new Thickness (0, 0, 15, 0),
				HeightRequest = 15,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn (imgErase, 1);
			var eraseTap = new TapGestureRecognizer ();
			// The erase icon calls a page event handler rather than a bound command.
			eraseTap.Tapped += TapEraseEntry;
			imgErase.GestureRecognizers.Add (eraseTap);
			searchBox.Children.Add (imgErase);

			searchPanel.Children.Add (searchBox);
			layout.Children.Add (searchPanel);

			var searchButton = new ButtonImageControl
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				WidthRequest = 35,
				HeightRequest = 35,
				Margin = new Thickness (0, 0, 40, 0)
			};
			// The button's image comes from the binding context's icon_search property, not a
			// file.
			searchButton.SetBinding (CachedImage.SourceProperty, "icon_search");
			searchButton.SetBinding (ButtonImageControl.EventCommandProperty, "SearchBarCommand");
			layout.Children.Add (searchButton);

			backTablet = CreateBackButton ();
			layout.Children.Add (backTablet);

			var content = new Grid ();
			Grid.SetRow (content, 1);
			// The results bar fills row 0 and the list row 2; the 0.01 star row takes 1/83 of the
			// remainder, about 9 of 760 units.
			content.RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });
			content.RowDefinitions.Add (new RowDefinition { Height = new GridLength (0.01, GridUnitType.Star) });
			content.RowDefinitions.Add (new RowDefinition { Height = new GridLength (0.82, GridUnitType.Star) });

			var resultsBar = new StackLayout
			{
				BackgroundColor = Color.FromHex ("#F8F8FF"),
				Orientation = StackOrientation.Horizontal
			};
			resultsBar.Children.Add (CreateResultsLabel (new Thickness (10, 0)));

			var categoryPanel = new StackLayout
			{
				Margin = new Thickness (0, 0, 20, 0),
				Orientation = StackOrientation.Horizontal,
				Spacing = 0,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			var categoryLabel = CreateCategoryLabel ();
			// Fixed text, not bound to CategorySelected as on the phone.
			categoryLabel.Text = "Todos";
			categoryPanel.Children.Add (categoryLabel);

			downTablet = CreateDownButton ();
			categoryPanel.Children.Add (downTablet);

			resultsBar.Children.Add (categoryPanel);
			content.Children.Add (resultsBar);

			listOrdersTablet = CreateOrderList (LoadTabletOrderCell);
			content.Children.Add (listOrdersTablet);

			layout.Children.Add (content);

			layout.Children.Add (CreateActionButtons ());

			return layout;
		}

		/// <summary>
		/// Views can have only one parent, so each layout needs its own title; the same holds for
		/// the other factories.
		/// </summary>
		private static Label CreateTitle ()
		{
			return new Label
			{
				Text = Translate ("OrderHistory"),
				FontSize = Device.GetNamedSize (NamedSize.Large, typeof (Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				FontAttributes = FontAttributes.Bold,
				LineBreakMode = LineBreakMode.TailTruncation
			};
		}

		private static SvgCachedImage CreateBackButton ()
		{
			var image = new SvgCachedImage
			{
				HeightRequest = 35,
				WidthRequest = 35,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Source = ImageSource.FromFile ("arrow_left.svg")
			};
			image.GestureRecognizers.Add (CreateTap ("BackCommand"));
			return image;
		}

		private static SvgCachedImage CreateDownButton ()
		{
			var image = new SvgCachedImage
			{
				HeightRequest = 20,
				WidthRequest = 20,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Source = ImageSource.FromFile ("downIcoMovil.svg")
			};
			image.GestureRecognizers.Add (CreateTap ("OrderCategoryCommand"));
			return image;
		}

		/// <summary>
		/// The binding path is resolved against the binding context the recognizer inherits from
		/// its image.
		/// </summary>
		private static TapGestureRecognizer CreateTap (string commandPath)
		{
			var tap = new TapGestureRecognizer ();
			tap.SetBinding (TapGestureRecognizer.CommandProperty, commandPath);
			return tap;
		}

		private static BoxView CreateSeparator (double height)
		{
			return new BoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				HeightRequest = height,
				BackgroundColor = Color.Silver
			};
		}

		/// <summary>
		/// AppColor is read once when the label is made, so later changes to that resource do not
		/// reach it; the indexer throws if the key is absent.
		/// </summary>
		private static Label CreateResultsLabel (Thickness margin)
		{
			var label = new Label
			{
				Margin = margin,
				TextColor = (Color)Application.Current.Resources["AppColor"],
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				FontFamily = BoldFontFamily ()
			};
			label.SetBinding (Label.TextProperty, CreateResultsBinding (label));
			return label;
		}

		/// <summary>
		/// The translated text is used as its own binding source, and the "." path yields the
		/// string itself. quantityItem comes from the binding context. With text T and a count of
		/// 12, the label reads "T(12)".
		/// </summary>
		private static BindingBase CreateResultsBinding (BindableObject target)
		{
			var multiBinding = new Renmetor.Converters.MultiBinding { StringFormat = "{0}({1})" };
			multiBinding.Bindings.Add (new Binding (".", source: Translate ("TODOS_RESULTADOS")));
			multiBinding.Bindings.Add (new Binding ("quantityItem"));
			// The ValueTarget tells the multi-binding which object and property it serves.
			return ((IMarkupExtension<Binding>)multiBinding).ProvideValue (new ValueTarget (target, Label.TextProperty));
		}

		private static Label CreateCategoryLabel ()
		{
			return new Label
			{
				TextColor = Color.FromHex ("#B7C6CE"),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				FontFamily = BoldFontFamily ()
			};
		}

		/// <summary>
		/// SelectedItem is bound to OrderSelected, which the Edit button also sends as its command
		/// parameter.
		/// </summary>
		private static ListView CreateOrderList (Func<object> loadTemplate)
		{
			var list = new ListView
			{
				Margin = new Thickness (10, 0, 10, 0),
				HasUnevenRows = true,
				AutomationId = "list_Orders_HistoryOrdersPage",
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate (loadTemplate)
			};
			list.SetBinding (ListView.SelectedItemProperty, "OrderSelected");
			Grid.SetRow (list, 2);
			return list;
		}

		/// <summary>
		/// The buttons sit in row 2 of the outer grid and line up left to right: edit, status,
		/// delete, refresh.
		/// </summary>
		private static StackLayout CreateActionButtons ()
		{
			var buttons = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetRow (buttons, 2);

			var editButton = new Button
			{
				Text = Translate ("Edit"),
				TextColor = Color.White,
				Style = (Style)Application.Current.Resources["btnLogin"],
				WidthRequest = 150
			};
			editButton.SetBinding (Button.CommandProperty, "EditOrderCommand");
			editButton.SetBinding (Button.CommandParameterProperty, "OrderSelected");
			// Unlike the fixed colors on the other buttons, the edit button's background follows
			// the AppColor resource.
			editButton.SetDynamicResource (VisualElement.BackgroundColorProperty, "AppColor");
			buttons.Children.Add (editButton);

			var statusButton = new Button
			{
				Text = Translate ("StatusTittle"),
				TextColor = Color.White,
				BackgroundColor = Color.FromHex ("#232323"),
				Style = (Style)Application.Current.Resources["btnLogin"],
				WidthRequest = 150
			};
			statusButton.SetBinding (Button.CommandProperty, "TrackingCommand");
			// The status button shows only while ShowTrackingOrders is true.
			statusButton.SetBinding (VisualElement.IsVisibleProperty, "ShowTrackingOrders");
			buttons.Children.Add (statusButton);

			// Adds buttons into the captured stack. These have no WidthRequest, so they size to
			// their text, unlike the 150-wide ones above.
			void AddButton (string text, string command)
			{
				var button = new Button { Text = Translate (text), TextColor = Color.White, BackgroundColor = Color.FromHex ("#232323"), Style = (Style)Application.Current.Resources["btnLogin"] };
				button.SetBinding (Button.CommandProperty, command);
				buttons.Children.Add (button);
			}
			AddButton ("Delete", "DeleteOrderCommand");
			AddButton ("REFRESH", "DownLoadCommand");

			return buttons;
		}

		/// <summary>
		/// Only iOS and Android get the bundled font name in their own formats; null leaves other
		/// platforms on the default font.
		/// </summary>
		private static string BoldFontFamily ()
		{
			if (Device.RuntimePlatform == Device.iOS)
				return "SF-Pro-Display-Bold";
			if (Device.RuntimePlatform == Device.Android)
				return "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
			return null;
		}

		/// <summary>
		/// The translation is set as a plain string, not a binding, so each text is fixed once the
		/// view is built.
		/// </summary>
		private static string Translate (string key)
		{
			return (string)((IMarkupExtension)new Extension { Text = key }).ProvideValue (null);
		}

		/// <summary>
		/// A minimal service provider that answers only IProvideValueTarget, returning itself; any
		/// other service request gets null.
		/// </summary>
		private sealed class ValueTarget : IServiceProvider, IProvideValueTarget
		{
			public ValueTarget (object targetObject, object targetProperty)
			{
				TargetObject = targetObject;
				TargetProperty = targetProperty;
			}

			public object TargetObject { get; }

			public object TargetProperty { get; }

			public object GetService (Type serviceType)
			{
				return serviceType == typeof (IProvideValueTarget) ? this : null;
			}
		}
	} 
}
