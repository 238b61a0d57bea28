/*
 * Shows a product's images full screen in a carousel. Init takes a ParameterCarrete, titles the
 * header with the product name, numbers each image by its index, and gives the list and the
 * starting index to the carousel named "carousel" on the current page. ChangePositionCommand moves
 * the carousel to a chosen image's number. ExitCommand closes the page.
 */
using Renmetor.ModelView;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Plugin.Media.Abstractions;
using Plugin.Media;
using System;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using CarouselView.FormsPlugin.Abstractions;

namespace Renmetor.PageModels.Products
{
    public class FullScreenImagePageModel : BasePageModel
    {
        Command exitCommand;
        Command changePositionCommand;
        ParameterCarrete Parameters;
        ObservableCollection<ModelView.Carrete> carruselImage;
        /// <summary>
        /// Carousel found on the page during Init; it stays null until Init has run, so
        /// ChangePositionCommand depends on Init having been called.
        /// </summary>
        CarouselViewControl CarouselControl;

        public  Command ExitCommand
        {
            get { return exitCommand; }
            set
            {
                if (Object.Equals(exitCommand, value))
                    return;

                exitCommand = value;
                RaisePropertyChanged("ExitCommand");
            }
        }

        public Command ChangePositionCommand
        {
            get { return changePositionCommand; }
            set
            {
                if (Object.Equals(changePositionCommand, value))
                    return;

                changePositionCommand = value;
                RaisePropertyChanged("ChangePositionCommand");
            }
        }

        public ParameterCarrete parameters
        {
            get { return Parameters; }
            set
            {
                if (Object.Equals(Parameters, value))
                    return;

                Parameters = value;
                RaisePropertyChanged("parameters");
            }
        }

        public ObservableCollection<ModelView.Carrete> CarruselImage
        {
            get { return carruselImage; }
            set
            {
                if (Object.Equals(carruselImage, value))
                    return;

                carruselImage = value; 
                RaisePropertyChanged("CarruselImage");
            }
        }

        public CarouselViewControl carouselControl
        {
            get { return CarouselControl; }
            set
            {
                if (Object.Equals(CarouselControl, value))
                    return;

                CarouselControl = value;
                RaisePropertyChanged("carouselControl");
            }
        }

        public FullScreenImagePageModel()
        {
            // Pops this page model off the navigation stack and returns to the previous page.
            ExitCommand = new Command(async () =>
            {
                await CoreMethods.PopPageModel();
            });
            // A Command<Carrete> is stored in a Command-typed property, which works because
            // Command<T> derives from Command; its parameter is the image item that was picked.
            ChangePositionCommand = new Command<ModelView.Carrete>(async obj =>
            {
                // The item's position is the index Init wrote, so picking the third image moves
                // the carousel to Position 2.
                carouselControl.Position = obj.position;
            });
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // The cast throws if initData is not a ParameterCarrete, and a null initData fails at
            // the next line.
            parameters = (ParameterCarrete)initData;
            TitleHeader = parameters.product.lbName;
            IsTwoTitles =  false;
            IsOneTitle = true;
            Icon = "";
            CarruselImage = parameters.Images;
            // The lookup is by x:Name, so the page must declare a CarouselViewControl named
            // "carousel".
            carouselControl = CurrentPage.FindByName<CarouselViewControl>("carousel");
            // Numbers items from zero in list order; for three images [a, b, c] this gives 0, 1,
            // 2, matching the carousel's indexes.
            int cont = 0;
            foreach (var item in CarruselImage)
            {
                item.position = cont;
                cont++;
            }

            // ItemsSource is set before Position so the starting index refers to the items just
            // assigned.
            carouselControl.ItemsSource = CarruselImage;
            carouselControl.Position = parameters.position;
        }
    }
}
