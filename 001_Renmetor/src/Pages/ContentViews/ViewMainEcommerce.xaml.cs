/*
 * Builds the main shopping screen in code: a header row with a category button and a search box,
 * then a scrolling column holding an image carousel and three department sections. Each section is
 * a title-and-button header followed by a two-column product grid. Every widget gets its data and
 * commands from the binding context by property path, so the view keeps no data of its own.
 * Sections two and three, with their banners, show or hide through their own visibility paths.
 */
using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using Renmetor.Controls;
using Xamarin.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renmetor.Pages.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ViewMainEcommerce : ContentView
  {
    private Entry Buscar;
    private StackLayout body;
    private CarouselViewControl carousel;
    private WrapRepeaterView listViewOne;
    private WrapRepeaterView listViewTwo;
    private WrapRepeaterView listViewThree;

    public ViewMainEcommerce()
    {

      InitializeComponent();
    }

    /// <summary>
    /// The 0.1 and 0.9 star rows give the header a tenth of the height and the scrolling body the
    /// rest. The order of the body.Children.Add calls sets the top-to-bottom order on screen.
    /// </summary>
    private void InitializeComponent()
    {
      var rootGrid = new Grid();
      rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.1, GridUnitType.Star) });
      rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.9, GridUnitType.Star) });

      var headerGrid = new Grid();
      Grid.SetRow(headerGrid, 0);
      headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
      headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
      headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

      var categoryButton = new ButtonImageControl
      {
        WidthRequest = 30,
        HeightRequest = 30,
        Source = "catalog_view",
        IsOpaque = true,
        HorizontalOptions = LayoutOptions.Start
      };
      Grid.SetColumn(categoryButton, 0);
      categoryButton.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
      categoryButton.SetBinding(ButtonImageControl.EventCommandProperty, "CategoryCommand");
      headerGrid.Children.Add(categoryButton);

      Buscar = new Entry
      {
        StyleId = "Buscar",
        HorizontalTextAlignment = TextAlignment.Center,
        HeightRequest = 30
      };
      Grid.SetColumn(Buscar, 1);
      Buscar.SetBinding(Entry.PlaceholderProperty, "busqueda");
      Buscar.SetBinding(Entry.TextProperty, "SearchMainText");
      Buscar.SetBinding(Entry.FontSizeProperty, "TextSize");
      headerGrid.Children.Add(Buscar);

      rootGrid.Children.Add(headerGrid);

      var scrollView = new ScrollView();
      Grid.SetRow(scrollView, 1);

      body = new StackLayout
      {
        StyleId = "body",
        Orientation = StackOrientation.Vertical
      };

      var carouselLayout = new RelativeLayout { HeightRequest = 200 };
      carousel = new CarouselViewControl
      {
        StyleId = "carousel",
        ShowIndicators = true,
        ItemTemplate = new DataTemplate(CreateCarouselItem)
      };
      carousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "CarruselImage");
      carouselLayout.Children.Add(carousel);
      body.Children.Add(carouselLayout);

      body.Children.Add(CreateDepartmentHeader("title_department1", "departmentOneId", null));

      listViewOne = CreateProductList("listViewOne", "ProductListOne", null, new DataTemplate(CreateProductItemOne));
      body.Children.Add(listViewOne);

      var bannerTwo = CreateBanner("imageBannerDepartment_2", "visibleCategoryTwo");
      if (bannerTwo != null)
        body.Children.Add(bannerTwo);

      body.Children.Add(CreateDepartmentHeader("title_department2", "departmentTwoId", "visibleCategoryTwo"));

      listViewTwo = CreateProductList("listViewTwo", "ProductListTwo", "visibleCategoryTwo", new DataTemplate(CreateProductItemTwo));
      body.Children.Add(listViewTwo);

      var bannerThree = CreateBanner("imageBannerDepartment_3", "visibleCategoryThree");
      if (bannerThree != null)
        body.Children.Add(bannerThree);

      body.Children.Add(CreateDepartmentHeader("title_department3", "departmentThreeId", "visibleCategoryThree"));

      listViewThree = CreateProductList("listViewThree", "ProductListThree", "visibleCategoryThree", new DataTemplate(CreateProductItemThree));
      body.Children.Add(listViewThree);

      scrollView.Content = body;
      rootGrid.Children.Add(scrollView);

      Content = rootGrid;
    }

    private static Grid CreateDepartmentHeader(string titlePath, string departmentIdPath, string visiblePath)
    {
      var grid = new Grid { Padding = new Thickness(10) };
      // A null path leaves the header always visible, which is what the first department gets.
      if (visiblePath != null)
        grid.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
      grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
      grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

      var title = new Label
      {
        HorizontalOptions = LayoutOptions.Start,
        VerticalOptions = LayoutOptions.Center,
        HorizontalTextAlignment = TextAlignment.Start,
        FontFamily = LatoBoldFontFamily()
      };
      // The label is passed in so the medium size is resolved for a Label on the current platform.
      title.FontSize = Device.GetNamedSize(NamedSize.Medium, title);
      Grid.SetColumn(title, 0);
      title.SetBinding(Label.TextProperty, titlePath);
      grid.Children.Add(title);

      var button = new Button
      {
        HorizontalOptions = LayoutOptions.End,
        VerticalOptions = LayoutOptions.Center,
        Text = "TODO",
        TextColor = Color.White,
        BackgroundColor = Color.Red
      };
      Grid.SetColumn(button, 1);
      button.SetBinding(Button.CommandProperty, "SearchDepartment");
      // All three headers share one SearchDepartment command, and each tells it apart by sending
      // its own bound department id as the parameter.
      button.SetBinding(Button.CommandParameterProperty, departmentIdPath);
      grid.Children.Add(button);

      return grid;
    }

    private static WrapRepeaterView CreateProductList(string name, string itemsPath, string visiblePath, DataTemplate itemTemplate)
    {
      var list = new WrapRepeaterView
      {
        StyleId = name,
        MaxColumns = 2,
        TileHeight = 350f
      };
      list.SetBinding(WrapRepeaterView.SelectedItemCommandProperty, "OrdenSelected");
      list.SetValue(Grid.ColumnSpacingProperty, 10d);
      if (visiblePath != null)
        list.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
      list.SetBinding(WrapRepeaterView.ItemsSourceProperty, itemsPath);
      list.SetValue(WrapRepeaterView.ItemTemplateProperty, itemTemplate);
      return list;
    }

    private static View CreateBanner(string imagePath, string visiblePath)
    {
      // A null return means no banner, and the caller skips it. That happens on every platform
      // other than Android and on idioms other than phone or tablet.
      if (Device.RuntimePlatform != Device.Android)
        return null;

      Aspect aspect;
      // Phones keep the image ratio inside the 150-unit height, while tablets stretch it to fill.
      if (Device.Idiom == TargetIdiom.Phone)
        aspect = Aspect.AspectFit;
      else if (Device.Idiom == TargetIdiom.Tablet)
        aspect = Aspect.Fill;
      else
        return null;

      var banner = new CachedImage
      {
        HeightRequest = 150,
        Aspect = aspect
      };
      banner.SetBinding(CachedImage.SourceProperty, imagePath);
      banner.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
      return banner;
    }

    private static string LatoBoldFontFamily()
    {
      switch (Device.RuntimePlatform)
      {
        case Device.iOS:
          return "Lato-Bold";
        case Device.Android:
          return "Lato-Bold.ttf#Lato";
        default:
          // Null leaves the platform's default font in place.
          return null;
      }
    }
  }
}
