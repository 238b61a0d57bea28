/*
 * Builds a white page with a back button bound to BackCommand and a scrolling grid of four status
 * images and titles, separated by bound arrow images.
 */
namespace Renmetor.Pages.Order
{
	using System;
	using System.Reflection;
	using Xamarin.Forms;
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages/Order/TrackingStatusPage.xaml")]
	public class TrackingStatusPage : global::Xamarin.Forms.ContentPage
	{

		public TrackingStatusPage()
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar (this, false);
		}
		
		/// <summary>
		/// Loads the XAML at runtime when a resource or file provider can supply it, otherwise
		/// builds the same tree in code.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent() {
			if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery{AssemblyName = typeof(TrackingStatusPage).GetTypeInfo().Assembly.GetName(), ResourcePath = "Pages/Order/TrackingStatusPage.xaml", Instance = this}))
			{
				__InitComponentRuntime();
				return;
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(GetType()) != null)
			{
				__InitComponentRuntime();
				return;
			}
			global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.Thickness> __fnObj1 = new global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.Thickness>();
			global::Xamarin.Forms.RowDefinition __fnObj2 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition __fnObj3 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition __fnObj4 = new global::Xamarin.Forms.RowDefinition();
			global::Renmetor.Pages.ContentViews.HeaderView __fnObj5 = new global::Renmetor.Pages.ContentViews.HeaderView();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj6 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Renmetor.Controls.ButtonImageControl __fnObj7 = new global::Renmetor.Controls.ButtonImageControl();
			global::Xamarin.Forms.RowDefinition __fnObj8 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition __fnObj9 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition __fnObj10 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition __fnObj11 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition __fnObj12 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition __fnObj13 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.RowDefinition __fnObj14 = new global::Xamarin.Forms.RowDefinition();
			global::Xamarin.Forms.ColumnDefinition __fnObj15 = new global::Xamarin.Forms.ColumnDefinition();
			global::Xamarin.Forms.ColumnDefinition __fnObj16 = new global::Xamarin.Forms.ColumnDefinition();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj17 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Image __fnObj18 = new global::Xamarin.Forms.Image();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj19 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj20 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Xaml.StaticResourceExtension __fnObj21 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
			global::Xamarin.Forms.Label __fnObj22 = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.StackLayout __fnObj23 = new global::Xamarin.Forms.StackLayout();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj24 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Image __fnObj25 = new global::Xamarin.Forms.Image();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj26 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Image __fnObj27 = new global::Xamarin.Forms.Image();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj28 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj29 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Xaml.StaticResourceExtension __fnObj30 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
			global::Xamarin.Forms.Label __fnObj31 = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.StackLayout __fnObj32 = new global::Xamarin.Forms.StackLayout();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj33 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Image __fnObj34 = new global::Xamarin.Forms.Image();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj35 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Image __fnObj36 = new global::Xamarin.Forms.Image();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj37 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj38 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Xaml.StaticResourceExtension __fnObj39 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
			global::Xamarin.Forms.Label __fnObj40 = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.StackLayout __fnObj41 = new global::Xamarin.Forms.StackLayout();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj42 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Image __fnObj43 = new global::Xamarin.Forms.Image();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj44 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Image __fnObj45 = new global::Xamarin.Forms.Image();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj46 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Xaml.BindingExtension __fnObj47 = new global::Xamarin.Forms.Xaml.BindingExtension();
			global::Xamarin.Forms.Xaml.StaticResourceExtension __fnObj48 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
			global::Xamarin.Forms.Label __fnObj49 = new global::Xamarin.Forms.Label();
			global::Xamarin.Forms.StackLayout __fnObj50 = new global::Xamarin.Forms.StackLayout();
			global::Xamarin.Forms.Grid __fnObj51 = new global::Xamarin.Forms.Grid();
			global::Xamarin.Forms.ScrollView __fnObj52 = new global::Xamarin.Forms.ScrollView();
			global::Xamarin.Forms.Grid __fnObj53 = new global::Xamarin.Forms.Grid();
			global::Renmetor.Pages.Order.TrackingStatusPage __rootElement = this;
			global::Xamarin.Forms.Internals.INameScope __namescope= global::Xamarin.Forms.Internals.NameScope.GetNameScope(__rootElement);
			if (__namescope == null)
			{
				__namescope = new global::Xamarin.Forms.Internals.NameScope();
			}
			global::Xamarin.Forms.Internals.NameScope.SetNameScope(__rootElement, __namescope);
			__rootElement.SetValue (global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.White);
			{
				global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.Thickness> __fnMTRObj__0 = __fnObj1;
				__fnMTRObj__0.iOS = new global::Xamarin.Forms.Thickness (0.0, 25, 0.0, 0.0);
				__rootElement.SetValue (global::Xamarin.Forms.Page.PaddingProperty, (global::Xamarin.Forms.Thickness)__fnMTRObj__0);
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__0, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 10, 10);
			}
			{
				global::Xamarin.Forms.RowDefinition __fnMTRObj__1 = __fnObj2;
				__fnMTRObj__1.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.1*"));
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnObj53.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__1);
			}
			{
				global::Xamarin.Forms.RowDefinition __fnMTRObj__2 = __fnObj3;
				__fnMTRObj__2.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.8*"));
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnObj53.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__2);
			}
			{
				global::Xamarin.Forms.RowDefinition __fnMTRObj__3 = __fnObj4;
				__fnMTRObj__3.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.1*"));
				((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnObj53.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__3);
			}
			{
				global::Renmetor.Pages.ContentViews.HeaderView __fnMTRObj__4 = __fnObj5;
				__fnMTRObj__4.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
				__fnObj53.Children.Add(__fnMTRObj__4);
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__4, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 20, 14);
			}
			{
				global::Renmetor.Controls.ButtonImageControl __fnMTRObj__5 = __fnObj7;
				__fnMTRObj__5.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (10, 15, 10, 15));
				__fnMTRObj__5.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)0);
				__fnMTRObj__5.SetValue (global::FFImageLoading.Forms.CachedImage.SourceProperty, new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("atras"));
				__fnMTRObj__5.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, (Double)35d);
				__fnMTRObj__5.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, (Double)35d);
				__fnObj6.Path = "BackCommand";
				var __fnMTRInlineBnd__6 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj6).ProvideValue(null);
				__fnMTRObj__5.SetBinding (global::Renmetor.Controls.ButtonImageControl.EventCommandProperty, __fnMTRInlineBnd__6);
				__fnMTRObj__5.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
				__fnObj53.Children.Add(__fnMTRObj__5);
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__5, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 22, 14);
			}
			{
				global::Xamarin.Forms.ScrollView __fnMTRObj__7 = __fnObj52;
				__fnMTRObj__7.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)1);
				{
					global::Xamarin.Forms.Grid __fnMTRObj__8 = __fnObj51;
					__fnMTRObj__8.SetValue (global::Xamarin.Forms.Grid.RowSpacingProperty, (Double)0d);
					__fnMTRObj__8.SetValue (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness (20, 0));
					__fnMTRObj__8.SetValue (global::Xamarin.Forms.Grid.ColumnSpacingProperty, (Double)20d);
					__fnMTRObj__8.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
					__fnMTRObj__8.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
					{
						global::Xamarin.Forms.RowDefinition __fnMTRObj__9 = __fnObj8;
						__fnMTRObj__9.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
						((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnMTRObj__8.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__9);
					}
					{
						global::Xamarin.Forms.RowDefinition __fnMTRObj__10 = __fnObj9;
						__fnMTRObj__10.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30"));
						((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnMTRObj__8.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__10);
					}
					{
						global::Xamarin.Forms.RowDefinition __fnMTRObj__11 = __fnObj10;
						__fnMTRObj__11.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
						((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnMTRObj__8.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__11);
					}
					{
						global::Xamarin.Forms.RowDefinition __fnMTRObj__12 = __fnObj11;
						__fnMTRObj__12.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30"));
						((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnMTRObj__8.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__12);
					}
					{
						global::Xamarin.Forms.RowDefinition __fnMTRObj__13 = __fnObj12;
						__fnMTRObj__13.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
						((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnMTRObj__8.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__13);
					}
					{
						global::Xamarin.Forms.RowDefinition __fnMTRObj__14 = __fnObj13;
						__fnMTRObj__14.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30"));
						((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnMTRObj__8.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__14);
					}
					{
						global::Xamarin.Forms.RowDefinition __fnMTRObj__15 = __fnObj14;
						__fnMTRObj__15.SetValue (global::Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
						((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(__fnMTRObj__8.GetValue (global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(__fnMTRObj__15);
					}
					{
						global::Xamarin.Forms.ColumnDefinition __fnMTRObj__16 = __fnObj15;
						__fnMTRObj__16.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.40*"));
						((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(__fnMTRObj__8.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(__fnMTRObj__16);
					}
					{
						global::Xamarin.Forms.ColumnDefinition __fnMTRObj__17 = __fnObj16;
						__fnMTRObj__17.SetValue (global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.60*"));
						((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(__fnMTRObj__8.GetValue (global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(__fnMTRObj__17);
					}
					{
						global::Xamarin.Forms.Image __fnMTRObj__18 = __fnObj18;
						__fnObj17.Path = "status_procesado.Image";
						var __fnMTRInlineBnd__18 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj17).ProvideValue(null);
						__fnMTRObj__18.SetBinding (global::Xamarin.Forms.Image.SourceProperty, __fnMTRInlineBnd__18);
						__fnMTRObj__18.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						__fnMTRObj__18.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, (Double)100d);
						__fnMTRObj__18.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
						__fnMTRObj__18.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)0);
						__fnMTRObj__18.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)0);
						__fnMTRObj__18.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, (Double)100d);
						__fnObj51.Children.Add(__fnMTRObj__18);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__18, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 52, 22);
					}
					{
						global::Xamarin.Forms.StackLayout __fnMTRObj__19 = __fnObj23;
						__fnMTRObj__19.SetValue (global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
						__fnMTRObj__19.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
						__fnMTRObj__19.SetValue (global::Xamarin.Forms.StackLayout.SpacingProperty, (Double)5d);
						__fnMTRObj__19.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)0);
						__fnMTRObj__19.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)1);
						__fnMTRObj__19.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						{
							global::Xamarin.Forms.Label __fnMTRObj__20 = __fnObj22;
							__fnObj19.Path = "status_procesado.Title";
							var __fnMTRInlineBnd__20 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj19).ProvideValue(null);
							__fnMTRObj__20.SetBinding (global::Xamarin.Forms.Label.TextProperty, __fnMTRInlineBnd__20);
							__fnObj20.Path = "SubTitleSize";
							var __fnMTRInlineBnd__21 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj20).ProvideValue(null);
							__fnMTRObj__20.SetBinding (global::Xamarin.Forms.Label.FontSizeProperty, __fnMTRInlineBnd__21);
							__fnObj21.Key = "lblBold";
							var __fnServiceProvider__22 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
							var __fnValueTarget__22 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[]{__fnObj22, __fnObj23, __fnObj51, __fnObj52, __fnObj53, __rootElement}, global::Xamarin.Forms.VisualElement.StyleProperty, __namescope);
							__fnServiceProvider__22.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __fnValueTarget__22);
							__fnServiceProvider__22.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __fnValueTarget__22);
							var __fnNamespaces__22 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
							__fnNamespaces__22.Add("", "http://xamarin.com/schemas/2014/forms");
							__fnNamespaces__22.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
							__fnNamespaces__22.Add("local", "clr-namespace:Renmetor.Converters");
							__fnNamespaces__22.Add("controls", "clr-namespace:Renmetor.Controls");
							__fnNamespaces__22.Add("view", "clr-namespace:Renmetor.Pages.ContentViews");
							__fnServiceProvider__22.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__fnNamespaces__22, typeof(global::Renmetor.Pages.Order.TrackingStatusPage).GetTypeInfo().Assembly));
							__fnServiceProvider__22.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(68, 32)));
							var __fnMTRInlineStRInvVar__22 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__fnObj21).ProvideValue(__fnServiceProvider__22);
							__fnMTRObj__20.Style = (global::Xamarin.Forms.Style)__fnMTRInlineStRInvVar__22;
							global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRInlineStRInvVar__22, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 68, 32);
							__fnObj23.Children.Add(__fnMTRObj__20);
							global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__20, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 66, 26);
						}
						__fnObj51.Children.Add(__fnMTRObj__19);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__19, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 60, 22);
					}
					{
						global::Xamarin.Forms.Image __fnMTRObj__23 = __fnObj25;
						__fnMTRObj__23.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)1);
						__fnObj24.Path = "arrow_one";
						var __fnMTRInlineBnd__23 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj24).ProvideValue(null);
						__fnMTRObj__23.SetBinding (global::Xamarin.Forms.Image.SourceProperty, __fnMTRInlineBnd__23);
						__fnMTRObj__23.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						__fnMTRObj__23.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						__fnMTRObj__23.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, (Double)30d);
						__fnMTRObj__23.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)0);
						__fnMTRObj__23.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, (Int32)(object)2);
						__fnMTRObj__23.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, (Double)30d);
						__fnObj51.Children.Add(__fnMTRObj__23);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__23, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 75, 18);
					}
					{
						global::Xamarin.Forms.Image __fnMTRObj__24 = __fnObj27;
						__fnObj26.Path = "status_empaquetado.Image";
						var __fnMTRInlineBnd__24 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj26).ProvideValue(null);
						__fnMTRObj__24.SetBinding (global::Xamarin.Forms.Image.SourceProperty, __fnMTRInlineBnd__24);
						__fnMTRObj__24.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						__fnMTRObj__24.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, (Double)100d);
						__fnMTRObj__24.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)2);
						__fnMTRObj__24.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
						__fnMTRObj__24.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)0);
						__fnMTRObj__24.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, (Double)100d);
						__fnObj51.Children.Add(__fnMTRObj__24);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__24, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 85, 22);
					}
					{
						global::Xamarin.Forms.StackLayout __fnMTRObj__25 = __fnObj32;
						__fnMTRObj__25.SetValue (global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
						__fnMTRObj__25.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
						__fnMTRObj__25.SetValue (global::Xamarin.Forms.StackLayout.SpacingProperty, (Double)5d);
						__fnMTRObj__25.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)2);
						__fnMTRObj__25.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)1);
						__fnMTRObj__25.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						{
							global::Xamarin.Forms.Label __fnMTRObj__26 = __fnObj31;
							__fnObj28.Path = "status_empaquetado.Title";
							var __fnMTRInlineBnd__26 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj28).ProvideValue(null);
							__fnMTRObj__26.SetBinding (global::Xamarin.Forms.Label.TextProperty, __fnMTRInlineBnd__26);
							__fnObj29.Path = "SubTitleSize";
							var __fnMTRInlineBnd__27 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj29).ProvideValue(null);
							__fnMTRObj__26.SetBinding (global::Xamarin.Forms.Label.FontSizeProperty, __fnMTRInlineBnd__27);
							__fnObj30.Key = "lblBold";
							var __fnServiceProvider__28 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
							var __fnValueTarget__28 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[]{__fnObj31, __fnObj32, __fnObj51, __fnObj52, __fnObj53, __rootElement}, global::Xamarin.Forms.VisualElement.StyleProperty, __namescope);
							__fnServiceProvider__28.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __fnValueTarget__28);
							__fnServiceProvider__28.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __fnValueTarget__28);
							var __fnNamespaces__28 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
							__fnNamespaces__28.Add("", "http://xamarin.com/schemas/2014/forms");
							__fnNamespaces__28.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
							__fnNamespaces__28.Add("local", "clr-namespace:Renmetor.Converters");
							__fnNamespaces__28.Add("controls", "clr-namespace:Renmetor.Controls");
							__fnNamespaces__28.Add("view", "clr-namespace:Renmetor.Pages.ContentViews");
							__fnServiceProvider__28.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__fnNamespaces__28, typeof(global::Renmetor.Pages.Order.TrackingStatusPage).GetTypeInfo().Assembly));
							__fnServiceProvider__28.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(101, 32)));
							var __fnMTRInlineStRInvVar__28 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__fnObj30).ProvideValue(__fnServiceProvider__28);
							__fnMTRObj__26.Style = (global::Xamarin.Forms.Style)__fnMTRInlineStRInvVar__28;
							global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRInlineStRInvVar__28, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 101, 32);
							__fnObj32.Children.Add(__fnMTRObj__26);
							global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__26, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 99, 26);
						}
						__fnObj51.Children.Add(__fnMTRObj__25);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__25, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 93, 22);
					}
					{
						global::Xamarin.Forms.Image __fnMTRObj__27 = __fnObj34;
						__fnMTRObj__27.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)3);
						__fnMTRObj__27.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)0);
						__fnMTRObj__27.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, (Int32)(object)2);
						__fnObj33.Path = "arrow_two";
						var __fnMTRInlineBnd__29 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj33).ProvideValue(null);
						__fnMTRObj__27.SetBinding (global::Xamarin.Forms.Image.SourceProperty, __fnMTRInlineBnd__29);
						__fnMTRObj__27.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						__fnMTRObj__27.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, (Double)30d);
						__fnMTRObj__27.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, (Double)30d);
						__fnObj51.Children.Add(__fnMTRObj__27);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__27, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 108, 18);
					}
					{
						global::Xamarin.Forms.Image __fnMTRObj__28 = __fnObj36;
						__fnObj35.Path = "status_enviado.Image";
						var __fnMTRInlineBnd__30 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj35).ProvideValue(null);
						__fnMTRObj__28.SetBinding (global::Xamarin.Forms.Image.SourceProperty, __fnMTRInlineBnd__30);
						__fnMTRObj__28.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						__fnMTRObj__28.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, (Double)100d);
						__fnMTRObj__28.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
						__fnMTRObj__28.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)4);
						__fnMTRObj__28.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)0);
						__fnMTRObj__28.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, (Double)100d);
						__fnObj51.Children.Add(__fnMTRObj__28);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__28, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 117, 22);
					}
					{
						global::Xamarin.Forms.StackLayout __fnMTRObj__29 = __fnObj41;
						__fnMTRObj__29.SetValue (global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
						__fnMTRObj__29.SetValue (global::Xamarin.Forms.StackLayout.SpacingProperty, (Double)5d);
						__fnMTRObj__29.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)4);
						__fnMTRObj__29.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)1);
						__fnMTRObj__29.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
						__fnMTRObj__29.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						{
							global::Xamarin.Forms.Label __fnMTRObj__30 = __fnObj40;
							__fnObj37.Path = "status_enviado.Title";
							var __fnMTRInlineBnd__31 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj37).ProvideValue(null);
							__fnMTRObj__30.SetBinding (global::Xamarin.Forms.Label.TextProperty, __fnMTRInlineBnd__31);
							__fnObj38.Path = "SubTitleSize";
							var __fnMTRInlineBnd__32 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj38).ProvideValue(null);
							__fnMTRObj__30.SetBinding (global::Xamarin.Forms.Label.FontSizeProperty, __fnMTRInlineBnd__32);
							__fnObj39.Key = "lblBold";
							var __fnServiceProvider__33 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
							var __fnValueTarget__33 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[]{__fnObj40, __fnObj41, __fnObj51, __fnObj52, __fnObj53, __rootElement}, global::Xamarin.Forms.VisualElement.StyleProperty, __namescope);
							__fnServiceProvider__33.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __fnValueTarget__33);
							__fnServiceProvider__33.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __fnValueTarget__33);
							var __fnNamespaces__33 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
							__fnNamespaces__33.Add("", "http://xamarin.com/schemas/2014/forms");
							__fnNamespaces__33.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
							__fnNamespaces__33.Add("local", "clr-namespace:Renmetor.Converters");
							__fnNamespaces__33.Add("controls", "clr-namespace:Renmetor.Controls");
							__fnNamespaces__33.Add("view", "clr-namespace:Renmetor.Pages.ContentViews");
							__fnServiceProvider__33.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__fnNamespaces__33, typeof(global::Renmetor.Pages.Order.TrackingStatusPage).GetTypeInfo().Assembly));
							__fnServiceProvider__33.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(133, 32)));
							var __fnMTRInlineStRInvVar__33 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__fnObj39).ProvideValue(__fnServiceProvider__33);
							__fnMTRObj__30.Style = (global::Xamarin.Forms.Style)__fnMTRInlineStRInvVar__33;
							global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRInlineStRInvVar__33, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 133, 32);
							__fnObj41.Children.Add(__fnMTRObj__30);
							global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__30, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 131, 26);
						}
						__fnObj51.Children.Add(__fnMTRObj__29);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__29, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 125, 22);
					}
					{
						global::Xamarin.Forms.Image __fnMTRObj__31 = __fnObj43;
						__fnMTRObj__31.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)5);
						__fnMTRObj__31.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)0);
						__fnMTRObj__31.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, (Int32)(object)2);
						__fnObj42.Path = "arrow_three";
						var __fnMTRInlineBnd__34 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj42).ProvideValue(null);
						__fnMTRObj__31.SetBinding (global::Xamarin.Forms.Image.SourceProperty, __fnMTRInlineBnd__34);
						__fnMTRObj__31.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						__fnMTRObj__31.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, (Double)30d);
						__fnMTRObj__31.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, (Double)30d);
						__fnObj51.Children.Add(__fnMTRObj__31);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__31, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 140, 18);
					}
					{
						global::Xamarin.Forms.Image __fnMTRObj__32 = __fnObj45;
						__fnObj44.Path = "status_entregado.Image";
						var __fnMTRInlineBnd__35 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj44).ProvideValue(null);
						__fnMTRObj__32.SetBinding (global::Xamarin.Forms.Image.SourceProperty, __fnMTRInlineBnd__35);
						__fnMTRObj__32.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						__fnMTRObj__32.SetValue (global::Xamarin.Forms.VisualElement.HeightRequestProperty, (Double)100d);
						__fnMTRObj__32.SetValue (global::Xamarin.Forms.VisualElement.WidthRequestProperty, (Double)100d);
						__fnMTRObj__32.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
						__fnMTRObj__32.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)6);
						__fnMTRObj__32.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)0);
						__fnObj51.Children.Add(__fnMTRObj__32);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__32, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 149, 22);
					}
					{
						global::Xamarin.Forms.StackLayout __fnMTRObj__33 = __fnObj50;
						__fnMTRObj__33.SetValue (global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
						__fnMTRObj__33.SetValue (global::Xamarin.Forms.StackLayout.SpacingProperty, (Double)5d);
						__fnMTRObj__33.SetValue (global::Xamarin.Forms.Grid.RowProperty, (Int32)(object)6);
						__fnMTRObj__33.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, (Int32)(object)1);
						__fnMTRObj__33.SetValue (global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
						__fnMTRObj__33.SetValue (global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
						{
							global::Xamarin.Forms.Label __fnMTRObj__34 = __fnObj49;
							__fnObj46.Path = "status_entregado.Title";
							var __fnMTRInlineBnd__36 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj46).ProvideValue(null);
							__fnMTRObj__34.SetBinding (global::Xamarin.Forms.Label.TextProperty, __fnMTRInlineBnd__36);
							__fnObj47.Path = "SubTitleSize";
							var __fnMTRInlineBnd__37 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__fnObj47).ProvideValue(null);
							__fnMTRObj__34.SetBinding (global::Xamarin.Forms.Label.FontSizeProperty, __fnMTRInlineBnd__37);
							__fnObj48.Key = "lblBold";
							var __fnServiceProvider__38 = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
							var __fnValueTarget__38 = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[]{__fnObj49, __fnObj50, __fnObj51, __fnObj52, __fnObj53, __rootElement}, global::Xamarin.Forms.VisualElement.StyleProperty, __namescope);
							__fnServiceProvider__38.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), __fnValueTarget__38);
							__fnServiceProvider__38.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), __fnValueTarget__38);
							var __fnNamespaces__38 = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
							__fnNamespaces__38.Add("", "http://xamarin.com/schemas/2014/forms");
							__fnNamespaces__38.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
							__fnNamespaces__38.Add("local", "clr-namespace:Renmetor.Converters");
							__fnNamespaces__38.Add("controls", "clr-namespace:Renmetor.Controls");
							__fnNamespaces__38.Add("view", "clr-namespace:Renmetor.Pages.ContentViews");
							__fnServiceProvider__38.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(__fnNamespaces__38, typeof(global::Renmetor.Pages.Order.TrackingStatusPage).GetTypeInfo().Assembly));
							__fnServiceProvider__38.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(165, 32)));
							var __fnMTRInlineStRInvVar__38 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__fnObj48).ProvideValue(__fnServiceProvider__38);
							__fnMTRObj__34.Style = (global::Xamarin.Forms.Style)__fnMTRInlineStRInvVar__38;
							global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRInlineStRInvVar__38, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 165, 32);
							__fnObj50.Children.Add(__fnMTRObj__34);
							global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__34, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 163, 26);
						}
						__fnObj51.Children.Add(__fnMTRObj__33);
						global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__33, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 157, 22);
					}
				}
				__fnMTRObj__7.Content = __fnObj51;
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnObj51, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 30, 14);
				__fnObj53.Children.Add(__fnMTRObj__7);
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnMTRObj__7, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 29, 14);
			}
			__rootElement.SetValue (global::Xamarin.Forms.ContentPage.ContentProperty, __fnObj53);
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__fnObj53, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 13, 10);
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__rootElement, new global::System.Uri("Pages/Order/TrackingStatusPage.xaml", UriKind.Relative), 2, 2);
		}
		
		private void __InitComponentRuntime() {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(TrackingStatusPage));
		}
	}
}
