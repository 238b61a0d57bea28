namespace Renmetor.PageModels.Ecommerce
{
    /// <summary>
    /// Business main screen (config SEM3 = BUSINESS), the page model of BusinessMainPage.
    /// </summary>
    public class BusinessMainPageModel : BasePageModel
    {
    }
}
