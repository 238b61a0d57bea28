namespace Renmetor.ModelView
{
    public class BillingDetails
    {
    }
}
