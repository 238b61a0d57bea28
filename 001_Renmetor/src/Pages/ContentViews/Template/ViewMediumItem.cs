namespace Renmetor.Pages.ContentViews.Template {
    [Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages/ContentViews/Template/ViewMediumItem.xaml")]
    public partial class ViewMediumItem : Xamarin.Forms.ContentView {
        private Xamarin.Forms.ContentView ViewMediumPage;
        private Renmetor.Controls.CustomEntry Buscar;
        private Xamarin.Forms.ListView viewMediumList;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
#line 1 "Pages/ContentViews/Template/ViewMediumItem.xaml"
if (Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {
AssemblyName = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Renmetor.Pages.ContentViews.Template.ViewMediumItem)).Assembly.GetName(),
ResourcePath = "Pages/ContentViews/Template/ViewMediumItem.xaml",
Instance = this
})) {
    this.__InitComponentRuntime();
    return;
}
#line default
#line 1 "Pages/ContentViews/Template/ViewMediumItem.xaml"
if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null) {
    this.__InitComponentRuntime();
    return;
}
#line default
            Xamarin.Forms.RowDefinition UnderRow = new Xamarin.Forms.RowDefinition(); 
            Xamarin.Forms.RowDefinition TopRow = new Xamarin.Forms.RowDefinition(); 
            Xamarin.Forms.RowDefinition CenterRow = new Xamarin.Forms.RowDefinition(); 
            Xamarin.Forms.ColumnDefinition iconColumn = new Xamarin.Forms.ColumnDefinition(); 
            Xamarin.Forms.ColumnDefinition searchColumn = new Xamarin.Forms.ColumnDefinition(); 
            Xamarin.Forms.ColumnDefinition orderColumn = new Xamarin.Forms.ColumnDefinition(); 
            Xamarin.Forms.RowDefinition labelRowMenu = new Xamarin.Forms.RowDefinition(); 
            Xamarin.Forms.RowDefinition menuRow = new Xamarin.Forms.RowDefinition(); 
            Xamarin.Forms.Xaml.BindingExtension _isVisible_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.Xaml.BindingExtension _filterCategoryCommand_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            var _filterCategoryCommand_TapGestureRecognizer = new Xamarin.Forms.TapGestureRecognizer();
            var _TopRow_CachedImage = new FFImageLoading.Forms.CachedImage();
            Renmetor.Language.Extension _SearchBar_Extension = new Renmetor.Language.Extension();
            Xamarin.Forms.Xaml.BindingExtension _searchText_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.Xaml.BindingExtension _isVisible_BindingExtension1 = new Xamarin.Forms.Xaml.BindingExtension();
            Renmetor.Controls.CustomEntry _Buscar_CustomEntry = new Renmetor.Controls.CustomEntry();
            Xamarin.Forms.Xaml.BindingExtension _OrderCategoryCommand_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.Xaml.BindingExtension _isVisible_BindingExtension2 = new Xamarin.Forms.Xaml.BindingExtension();
            Renmetor.Controls.ButtonImageControl _CenterRow_ButtonImageControl = new Renmetor.Controls.ButtonImageControl();
            Renmetor.Language.Extension _Items_Extension = new Renmetor.Language.Extension();
            Xamarin.Forms.Xaml.BindingExtension _TextSize_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.Label _labelName_Label = new Xamarin.Forms.Label();
            Xamarin.Forms.Xaml.BindingExtension _quantityItem_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.Xaml.BindingExtension _textSize_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.Label _quantityCatLabel_Label = new Xamarin.Forms.Label();
            Xamarin.Forms.StackLayout _labelStack_StackLayout = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.Grid _iconGrid_Grid = new Xamarin.Forms.Grid();
            Xamarin.Forms.Xaml.BindingExtension _IsDisconect_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.On _On_1 = new Xamarin.Forms.On();
            Xamarin.Forms.On _On_2 = new Xamarin.Forms.On();
            Xamarin.Forms.OnPlatform<string> _OnPlatform_String = new Xamarin.Forms.OnPlatform<string>();
            Xamarin.Forms.Label _SinConnexion_Label = new Xamarin.Forms.Label();
            Xamarin.Forms.StackLayout _isNotEnabledStack_StackLayout = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.Xaml.BindingExtension _orderSelected_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.Xaml.BindingExtension _RefreshCommand_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.Xaml.BindingExtension _isRefresh_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.Xaml.BindingExtension _listCategoryOne_BindingExtension = new Xamarin.Forms.Xaml.BindingExtension();
            Xamarin.Forms.DataTemplate _itemTemplate_DataTemplate = new Xamarin.Forms.DataTemplate();
            Xamarin.Forms.ListView _viewMediumList_ListView = new Xamarin.Forms.ListView();
            Xamarin.Forms.Grid _MainLayout_Grid = new Xamarin.Forms.Grid();
            ViewMediumItem __fnRoot = this;
            global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(__fnRoot) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__fnRoot, nameScope);
            nameScope.RegisterName("ViewMediumPage", __fnRoot);
            if ((__fnRoot).StyleId == null)
                (__fnRoot).StyleId = "ViewMediumPage";
            nameScope.RegisterName("Buscar", _Buscar_CustomEntry);
            if ((_Buscar_CustomEntry).StyleId == null)
                (_Buscar_CustomEntry).StyleId = "Buscar";
            nameScope.RegisterName("viewMediumList", _viewMediumList_ListView);
            if ((_viewMediumList_ListView).StyleId == null)
                (_viewMediumList_ListView).StyleId = "viewMediumList";
            this.ViewMediumPage = __fnRoot;
            this.Buscar = _Buscar_CustomEntry;
            this.viewMediumList = _viewMediumList_ListView;
#line 3 "Pages/ContentViews/Template/ViewMediumItem.xaml"
            {
                UnderRow.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.16*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)((global::Xamarin.Forms.BindableObject)_MainLayout_Grid).GetValue(Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(UnderRow);
            }
#line 4 "Pages/ContentViews/Template/ViewMediumItem.xaml"
            {
                TopRow.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)((global::Xamarin.Forms.BindableObject)_MainLayout_Grid).GetValue(Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(TopRow);
            }
#line 5 "Pages/ContentViews/Template/ViewMediumItem.xaml"
            {
                CenterRow.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("0.74*"));
                ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)((global::Xamarin.Forms.BindableObject)_MainLayout_Grid).GetValue(Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(CenterRow);
            }
#line 6 "Pages/ContentViews/Template/ViewMediumItem.xaml"
            {
                _iconGrid_Grid.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
#line 7 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    iconColumn.SetValue(Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
                    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)((global::Xamarin.Forms.BindableObject)_iconGrid_Grid).GetValue(Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(iconColumn);
                }
#line 8 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    searchColumn.SetValue(Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
                    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)((global::Xamarin.Forms.BindableObject)_iconGrid_Grid).GetValue(Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(searchColumn);
                }
#line 9 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    orderColumn.SetValue(Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
                    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)((global::Xamarin.Forms.BindableObject)_iconGrid_Grid).GetValue(Xamarin.Forms.Grid.ColumnDefinitionsProperty)).Add(orderColumn);
                }
#line 10 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    labelRowMenu.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
                    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)((global::Xamarin.Forms.BindableObject)_iconGrid_Grid).GetValue(Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(labelRowMenu);
                }
#line 11 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    menuRow.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
                    ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)((global::Xamarin.Forms.BindableObject)_iconGrid_Grid).GetValue(Xamarin.Forms.Grid.RowDefinitionsProperty)).Add(menuRow);
                }
#line 12 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    _TopRow_CachedImage.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                    _TopRow_CachedImage.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                    _TopRow_CachedImage.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 30d);
                    _TopRow_CachedImage.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 30d);
                    _TopRow_CachedImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("catalog_view"));
                    _TopRow_CachedImage.SetValue(FFImageLoading.Forms.CachedImage.IsOpaqueProperty, true);
                    _TopRow_CachedImage.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                    _isVisible_BindingExtension.Path = "isVisible";
                    var __binding53 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_isVisible_BindingExtension).ProvideValue(null);
                    _TopRow_CachedImage.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __binding53);
                    _filterCategoryCommand_BindingExtension.Path = "CategoryCommand";
                    var __binding54 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_filterCategoryCommand_BindingExtension).ProvideValue(null);
                    _filterCategoryCommand_TapGestureRecognizer.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, __binding54);
                    _TopRow_CachedImage.GestureRecognizers.Add(_filterCategoryCommand_TapGestureRecognizer);
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_filterCategoryCommand_TapGestureRecognizer, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 32, 26);
                    _iconGrid_Grid.Children.Add(_TopRow_CachedImage);
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_TopRow_CachedImage, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 30, 18);
                }
#line 36 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    _Buscar_CustomEntry.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                    _Buscar_CustomEntry.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                    _Buscar_CustomEntry.SetValue(Xamarin.Forms.Entry.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                    _Buscar_CustomEntry.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 30d);
                    _SearchBar_Extension.Text = "SearchBar";
                    var _searchBar_ServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                    var _searchBar_ValueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { _Buscar_CustomEntry, _iconGrid_Grid, _MainLayout_Grid, __fnRoot, }, Xamarin.Forms.Entry.PlaceholderProperty, nameScope);
                    _searchBar_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), _searchBar_ValueTarget);
                    _searchBar_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _searchBar_ValueTarget);
                    var _searchBar_NamespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                    _searchBar_NamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
                    _searchBar_NamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                    _searchBar_NamespaceResolver.Add("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                    _searchBar_NamespaceResolver.Add("local", "clr-namespace:Renmetor.Controls");
                    _searchBar_NamespaceResolver.Add("extensions", "clr-namespace:Renmetor.Language");
                    _searchBar_NamespaceResolver.Add("converters", "clr-namespace:Renmetor.Converters");
                    _searchBar_NamespaceResolver.Add("android", "clr-namespace:Xamarin.Forms.PlatformConfiguration.AndroidSpecific;assembly=Xamarin.Forms.Core");
                    _searchBar_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_searchBar_NamespaceResolver, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(ViewMediumItem)).Assembly));
                    _searchBar_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(36, 133)));
                    var localizedString = ((global::Xamarin.Forms.Xaml.IMarkupExtension)_SearchBar_Extension).ProvideValue(_searchBar_ServiceProvider);
                    _Buscar_CustomEntry.Placeholder = (string)localizedString;
#line default
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(localizedString, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 36, 133);
                    _searchText_BindingExtension.Path = "SearchText";
                    var __binding55 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_searchText_BindingExtension).ProvideValue(null);
                    _Buscar_CustomEntry.SetBinding(Xamarin.Forms.Entry.TextProperty, __binding55);
#line 37 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                    var _fontSize_ServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                    var _fontSize_ValueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { _Buscar_CustomEntry, _iconGrid_Grid, _MainLayout_Grid, __fnRoot, }, Xamarin.Forms.Entry.FontSizeProperty, nameScope);
                    _fontSize_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), _fontSize_ValueTarget);
                    _fontSize_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _fontSize_ValueTarget);
                    var _fontSize_NamespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                    _fontSize_NamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
                    _fontSize_NamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                    _fontSize_NamespaceResolver.Add("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                    _fontSize_NamespaceResolver.Add("local", "clr-namespace:Renmetor.Controls");
                    _fontSize_NamespaceResolver.Add("extensions", "clr-namespace:Renmetor.Language");
                    _fontSize_NamespaceResolver.Add("converters", "clr-namespace:Renmetor.Converters");
                    _fontSize_NamespaceResolver.Add("android", "clr-namespace:Xamarin.Forms.PlatformConfiguration.AndroidSpecific;assembly=Xamarin.Forms.Core");
                    _fontSize_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_fontSize_NamespaceResolver, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(ViewMediumItem)).Assembly));
                    _fontSize_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(36, 213)));
                    _Buscar_CustomEntry.SetValue(Xamarin.Forms.Entry.FontSizeProperty, ((global::Xamarin.Forms.IExtendedTypeConverter)new global::Xamarin.Forms.FontSizeConverter()).ConvertFromInvariantString("Default", _fontSize_ServiceProvider));
#line default
                    _isVisible_BindingExtension1.Path = "isVisible";
                    var __binding56 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_isVisible_BindingExtension1).ProvideValue(null);
                    _Buscar_CustomEntry.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __binding56);
                    _iconGrid_Grid.Children.Add(_Buscar_CustomEntry);
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_Buscar_CustomEntry, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 36, 18);
                }
#line 38 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    _CenterRow_ButtonImageControl.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                    _CenterRow_ButtonImageControl.SetValue(Xamarin.Forms.Grid.ColumnProperty, 2);
                    _CenterRow_ButtonImageControl.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 30d);
                    _CenterRow_ButtonImageControl.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 30d);
                    _CenterRow_ButtonImageControl.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                    _CenterRow_ButtonImageControl.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("updown"));
                    _OrderCategoryCommand_BindingExtension.Path = "OrderCategoryCommand";
                    var __binding57 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_OrderCategoryCommand_BindingExtension).ProvideValue(null);
                    _CenterRow_ButtonImageControl.SetBinding(Renmetor.Controls.ButtonImageControl.EventCommandProperty, __binding57);
                    _isVisible_BindingExtension2.Path = "isVisible";
                    var __binding58 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_isVisible_BindingExtension2).ProvideValue(null);
                    _CenterRow_ButtonImageControl.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __binding58);
                    _iconGrid_Grid.Children.Add(_CenterRow_ButtonImageControl);
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_CenterRow_ButtonImageControl, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 38, 18);
                }
#line 40 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    _labelStack_StackLayout.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                    _labelStack_StackLayout.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                    _labelStack_StackLayout.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 3);
                    _labelStack_StackLayout.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
                    _labelStack_StackLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
                    _labelStack_StackLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 0d);
                    _Items_Extension.Text = "Items";
                    var _items_ServiceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                    var _items_ValueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(new object[] { _labelName_Label, _labelStack_StackLayout, _iconGrid_Grid, _MainLayout_Grid, __fnRoot, }, Xamarin.Forms.Label.TextProperty, nameScope);
                    _items_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), _items_ValueTarget);
                    _items_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), _items_ValueTarget);
                    var _items_NamespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                    _items_NamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
                    _items_NamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                    _items_NamespaceResolver.Add("ffimageloading", "clr-namespace:FFImageLoading.Forms;assembly=FFImageLoading.Forms");
                    _items_NamespaceResolver.Add("local", "clr-namespace:Renmetor.Controls");
                    _items_NamespaceResolver.Add("extensions", "clr-namespace:Renmetor.Language");
                    _items_NamespaceResolver.Add("converters", "clr-namespace:Renmetor.Converters");
                    _items_NamespaceResolver.Add("android", "clr-namespace:Xamarin.Forms.PlatformConfiguration.AndroidSpecific;assembly=Xamarin.Forms.Core");
                    _items_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(_items_NamespaceResolver, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(ViewMediumItem)).Assembly));
                    _items_ServiceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(47, 28)));
                    var localizedString1 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)_Items_Extension).ProvideValue(_items_ServiceProvider);
                    _labelName_Label.Text = (string)localizedString1;
#line default
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(localizedString1, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 47, 28);
                    _TextSize_BindingExtension.Path = "TextSize";
                    var __binding59 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_TextSize_BindingExtension).ProvideValue(null);
                    _labelName_Label.SetBinding(Xamarin.Forms.Label.FontSizeProperty, __binding59);
                    _labelName_Label.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                    _labelStack_StackLayout.Children.Add(_labelName_Label);
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_labelName_Label, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 47, 22);
                    _quantityItem_BindingExtension.StringFormat = ": {0}";
                    _quantityItem_BindingExtension.Path = "quantityItem";
                    var __binding60 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_quantityItem_BindingExtension).ProvideValue(null);
                    _quantityCatLabel_Label.SetBinding(Xamarin.Forms.Label.TextProperty, __binding60);
                    _textSize_BindingExtension.Path = "TextSize";
                    var __binding61 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_textSize_BindingExtension).ProvideValue(null);
                    _quantityCatLabel_Label.SetBinding(Xamarin.Forms.Label.FontSizeProperty, __binding61);
                    _quantityCatLabel_Label.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                    _labelStack_StackLayout.Children.Add(_quantityCatLabel_Label);
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_quantityCatLabel_Label, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 51, 22);
                    _iconGrid_Grid.Children.Add(_labelStack_StackLayout);
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_labelStack_StackLayout, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 40, 18);
                }
                _MainLayout_Grid.Children.Add(_iconGrid_Grid);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_iconGrid_Grid, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 19, 14);
            }
#line 57 "Pages/ContentViews/Template/ViewMediumItem.xaml"
            {
                _isNotEnabledStack_StackLayout.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Red);
                _isNotEnabledStack_StackLayout.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                _IsDisconect_BindingExtension.Path = "IsDisconect";
                var __binding66 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_IsDisconect_BindingExtension).ProvideValue(null);
                _isNotEnabledStack_StackLayout.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, __binding66);
                _SinConnexion_Label.SetValue(Xamarin.Forms.Label.TextProperty, "Sin Conexión");
                _SinConnexion_Label.SetValue(Xamarin.Forms.Label.TextColorProperty, Xamarin.Forms.Color.White);
                _SinConnexion_Label.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
                _On_1.Platform = new global::System.Collections.Generic.List<string>(1) { "iOS" };
                _On_1.Value = "SF-Pro-Display-Bold";
                _OnPlatform_String.Platforms.Add(_On_1);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_On_1, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 61, 30);
                _On_2.Platform = new global::System.Collections.Generic.List<string>(1) { "Android" };
                _On_2.Value = "SF-Pro-Display-Bold.ttf#SF Pro Display Bold";
                _OnPlatform_String.Platforms.Add(_On_2);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_On_2, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 62, 30);
                _SinConnexion_Label.SetValue(Xamarin.Forms.Label.FontFamilyProperty, (string)_OnPlatform_String);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_OnPlatform_String, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 60, 26);
                _isNotEnabledStack_StackLayout.Children.Add(_SinConnexion_Label);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_SinConnexion_Label, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 58, 18);
                _MainLayout_Grid.Children.Add(_isNotEnabledStack_StackLayout);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_isNotEnabledStack_StackLayout, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 57, 14);
            }
#line 68 "Pages/ContentViews/Template/ViewMediumItem.xaml"
            {
                _viewMediumList_ListView.SetValue(Xamarin.Forms.ListView.SeparatorVisibilityProperty, Xamarin.Forms.SeparatorVisibility.Default);
                _viewMediumList_ListView.SetValue(Xamarin.Forms.ListView.SeparatorColorProperty, Xamarin.Forms.Color.Gray);
                _viewMediumList_ListView.SetValue(Xamarin.Forms.ListView.HasUnevenRowsProperty, true);
                _orderSelected_BindingExtension.Mode = global::Xamarin.Forms.BindingMode.TwoWay;
                _orderSelected_BindingExtension.Path = "OrdenSelected";
                var __binding62 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_orderSelected_BindingExtension).ProvideValue(null);
                _viewMediumList_ListView.SetBinding(Xamarin.Forms.ListView.SelectedItemProperty, __binding62);
                _viewMediumList_ListView.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
                _viewMediumList_ListView.SetValue(Xamarin.Forms.ListView.IsPullToRefreshEnabledProperty, true);
                _RefreshCommand_BindingExtension.Path = "RefreshCommand";
                var __binding63 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_RefreshCommand_BindingExtension).ProvideValue(null);
                _viewMediumList_ListView.SetBinding(Xamarin.Forms.ListView.RefreshCommandProperty, __binding63);
                _isRefresh_BindingExtension.Path = "IsRefresh";
                var __binding64 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_isRefresh_BindingExtension).ProvideValue(null);
                _viewMediumList_ListView.SetBinding(Xamarin.Forms.ListView.IsRefreshingProperty, __binding64);
                _listCategoryOne_BindingExtension.Path = "listCategoryOne";
                var __binding65 = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)_listCategoryOne_BindingExtension).ProvideValue(null);
                _viewMediumList_ListView.SetBinding(Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>.ItemsSourceProperty, __binding65);
                _viewMediumList_ListView.SetValue(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ListView.IsFastScrollEnabledProperty, true);
#line 81 "Pages/ContentViews/Template/ViewMediumItem.xaml"
                {
                    ((global::Xamarin.Forms.Internals.IDataTemplate)_itemTemplate_DataTemplate).LoadTemplate = new global::System.Func<object>(CreateItemCell);
                    _viewMediumList_ListView.SetValue(Xamarin.Forms.ItemsView<Xamarin.Forms.Cell>.ItemTemplateProperty, _itemTemplate_DataTemplate);
#line default
                    global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_itemTemplate_DataTemplate, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 81, 22);
                }
                _MainLayout_Grid.Children.Add(_viewMediumList_ListView);
                global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_viewMediumList_ListView, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 68, 14);
            }
            this.SetValue(Xamarin.Forms.ContentView.ContentProperty, _MainLayout_Grid);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(_MainLayout_Grid, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 12, 18);
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__fnRoot, new global::System.Uri("Pages/ContentViews/Template/ViewMediumItem.xaml", global::System.UriKind.RelativeOrAbsolute), 2, 2);
        }
    }
}
