using System;
using System.Linq;
using FreshMvvm;
using Renmetor.Pages;
using Renmetor.Pages.Ecommerce;
using Renmetor.ModelView;
using Rg.Plugins.Popup.Pages;
using Renmetor.Controls;
using PCLStorage;
using Renmetor.Pages.ContentViews.PopupView;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using Plugin.Settings.Abstractions;

namespace Renmetor.PageModels.Ecommerce
{
    public partial class EditOrderPageModel : BasePageModel
    {
        #region Funcao para selecionar a categoria
        public async void DepartamentClick(int id)
        {
            try
            {
                if (id == 0)//Todos
                {
                    listViewProduct.ItemsSource = listCategoryOne.OrderBy(p => p.name);
                    quantityItem = listCategoryOne.Count();
                    SearchText = "";
                    genCategory = null;
                    CategorySelected = "Todos";
                    menuCategory = false;
                    await PopupNavigation.Instance.PopAsync();//Remove o modal de seleção de categorias
                }
                else
                {
                    //Aqui buscamos todos os ids de itens do grupo 1 no primeiro grupo que o usuario selecionou
                    genCategory = "Department";
                    list_itemId = ArbolCatalogo.Where(a => a.genCategoryId == id && a.genCategory == genCategory).Select(a => a.genCatalogoId);
                 

                    //Aqui buscamos na lista de catalogo mostrando tudo que o usuario solicitara
                    var v = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId));
                    CategorySelected = v.Count() > 0 ? v.FirstOrDefault().Departamento : "";

                    if (v.Count() > 0)
                    {
                        listViewProduct.ItemsSource = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId));
                        quantityItem = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId)).Count();
                        await PopupNavigation.Instance.PopAsync();//Remove o modal de seleção de categorias
                    }
                    else
                    {
                        var msgbox = new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                        await msgbox.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                var msgbox2 = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await msgbox2.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        public async void FamilyClick(int id)
        {
            try
            {
                //Aqui buscamos todos os ids de itens do grupo 1 no primeiro grupo que o usuario selecionou
                genCategory = "Family";
                list_itemId = ArbolCatalogo.Where(a => a.genCategoryId == id && a.genCategory == genCategory).Select(a => a.genCatalogoId);

                //Aqui buscamos na lista de catalogo mostrando tudo que o usuario solicitara
                var v = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId));
                CategorySelected = v.Count() > 0 ? v.FirstOrDefault().Familia : "";

                if (v.Count() > 0)
                {
                    listViewProduct.ItemsSource = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId));
                    quantityItem = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId)).Count();
                    menuCategory = false;
                    await PopupNavigation.Instance.PopAsync();//Remove o modal de seleção de categorias
                }
                else
                {
                    var msgbox = new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                    await msgbox.Show();
                }


            }
            catch (Exception ex)
            {
                var msgbox2 = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await msgbox2.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        public async void LineClick(int id)
        {
            try
            {
                //Aqui buscamos todos os ids de itens do grupo 1 no primeiro grupo que o usuario selecionou
                genCategory = "Line";
                list_itemId = ArbolCatalogo.Where(a => a.genCategoryId == id && a.genCategory == genCategory).Select(a => a.genCatalogoId);

                //Aqui buscamos na lista de catalogo mostrando tudo que o usuario solicitara
                var v = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId));
                CategorySelected = v.Count() > 0 ? v.FirstOrDefault().Linea : "";

                if (v.Count() > 0)
                {
                    listViewProduct.ItemsSource = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId));
                    quantityItem = listCategoryOne.Where(c => list_itemId.Contains(c.genCatalogoId)).Count();
                    menuCategory = false;
                    await PopupNavigation.Instance.PopAsync();//Remove o modal de seleção de categorias
                }
                else
                {
                    var msgbox = new MessageBox("belneren_basic_icons_attention", MessageSearchWithOutItems, "belneren_basic_icons_line_arrow_right");
                    await msgbox.Show();
                }


            }
            catch (Exception ex)
            {
                var msgbox2 = new MessageBox("belneren_basic_icons_attention", MessageErrorShowLayout, "belneren_basic_icons_line_arrow_right");
                await msgbox2.Show();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }

        }
        #endregion
    }
}
