/*
 * Lists the active local businesses, narrowed by a search text and a category. Init loads the
 * active categories and businesses from the local database; Show then filters the in-memory list
 * and pushes the result into the page's ListView and quantityItem. Both the search and category
 * setters call Show, so the list refreshes on every keystroke or pick. Further commands sort by
 * name, reload, open a business's promotions page, and close the session once the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmetor.Datos;
using Renmetor.Helpers;
using Renmetor.Modelo;
using Renmetor.Modelo.SQL;
using Renmetor.ModelView;
using Renmetor.PageModels.Business;
using Renmetor.PageModels.Login;
using Renmetor.Pages.ContentViews.PopupView;
using Xamarin.Forms;

namespace Renmetor.PageModels.Ecommerce
{
    /// <summary>
    /// Business main screen (config SEM3 = BUSINESS), the page model of BusinessMainPage:
    /// the local businesses (accountBusiness), searched, sorted and filtered by category.
    /// </summary>
    public class BusinessMainPageModel : BasePageModel
    {
        ListView listBusiness;
        /// <summary>
        /// The full unfiltered set; Show never changes it. Sorting replaces it with a sorted copy,
        /// and Load resets it to database order.
        /// </summary>
        List<accountBusiness> businesses = new List<accountBusiness>();
        bool _menu, _menuCategory, _isMain = true;
        string _searchMainText, _categorySelect;
        accountCategory _categorySelected;
        OptionMenu _optionMenuSelected;

        public bool menu { get => _menu; set { _menu = value; RaisePropertyChanged(nameof(menu)); } }
        public bool menuCategory { get => _menuCategory; set { _menuCategory = value; RaisePropertyChanged(nameof(menuCategory)); } }
        public bool IsMain { get => _isMain; set { _isMain = value; RaisePropertyChanged(nameof(IsMain)); } }
        /// <summary>
        /// The long date pattern of the current culture, worked out afresh on each read.
        /// </summary>
        public string current_day => DateTime.Now.ToString("D");
        public string categorySelect { get => _categorySelect; set { _categorySelect = value; RaisePropertyChanged(nameof(categorySelect)); } }
        public List<accountCategory> ListCategories { get; set; }

        public string SearchMainText
        {
            get => _searchMainText;
            set { _searchMainText = value; RaisePropertyChanged(nameof(SearchMainText)); Show(); }
        }

        public accountCategory CategorySelected
        {
            get => _categorySelected;
            set
            {
                _categorySelected = value;
                RaisePropertyChanged(nameof(CategorySelected));
                // A null category clears the label and removes the category filter in Show.
                categorySelect = value?.categoryName;
                menuCategory = false;
                Show();
            }
        }

        public OptionMenu OptionMenuSelected
        {
            get => _optionMenuSelected;
            // Raises no change notification; a null value is ignored, and any other runs its menu
            // option.
            set { _optionMenuSelected = value; if (value != null) OptionPerform(value.codeOption); }
        }

        public Command SlideMenuCommand { get; set; }
        public Command CategoryCommand { get; set; }
        public Command OrderCategoryCommand { get; set; }
        public Command RefreshCommand { get; set; }
        public Command SelectedCommand { get; set; }
        public Command CloseSessionCommand { get; set; }

        public BusinessMainPageModel()
        {
            SlideMenuCommand = new Command(() => menu = !menu);
            CategoryCommand = new Command(() => menuCategory = !menuCategory);
            OrderCategoryCommand = new Command(() => { businesses = businesses.OrderBy(b => b.companyName).ToList(); Show(); });
            // Load is synchronous, so the spinner is stopped only after the reload has finished.
            RefreshCommand = new Command(() => { Load(); listBusiness.IsRefreshing = false; });
            SelectedCommand = new Command<accountBusiness>(async business => await CoreMethods.PushPageModel<ListPromotionBusinessPageModel>(business));
            CloseSessionCommand = new Command(async () =>
            {
                if (await new MessageBoxQuestion(stringMessageCloseSession).Show())
                {
                    await CloseSession();
                }
            });
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Dismisses any loading dialog still on screen once this page opens.
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            LogoSplash = FillImage();
            listBusiness = CurrentPage.FindByName<ListView>("listBusiness");
            ListCategories = db.GetList<accountCategory>(c => c.active);
            Load();
        }

        void Load()
        {
            businesses = db.GetList<accountBusiness>(b => b.active);
            Show();
        }

        void Show()
        {
            // A case-insensitive substring match on companyName, where null counts as empty. For
            // example, "caf" matches "Café Central" because both are upper-cased before the
            // Contains check.
            var shown = businesses.Where(b => (string.IsNullOrEmpty(SearchMainText) || (b.companyName ?? "").ToUpper().Contains(SearchMainText.ToUpper()))
                && (CategorySelected == null || b.accountCategoryId == CategorySelected.accountCategoryId)).ToList();
            // Before Init finds the ListView, Show still updates the count.
            if (listBusiness != null)
                listBusiness.ItemsSource = shown;
            quantityItem = shown.Count;
        }

        async void OptionPerform(int code)
        {
            menu = false;
            // Any code other than 2 or 6 only closes the menu.
            if (code == 2)
                await CoreMethods.PushPageModel<SettingPageModel>(true);
            else if (code == 6)
                await CoreMethods.PushPageModel<Setting.ProfilePageModel>(true);
        }
    }
}
