/*
 * Five payment methods, numbered 0 to 4 in declared order.
 */
namespace Renmetor.Enums
{
    public enum PaymentTypes
    {
        Efectivo,
        Cheque,
        Tarjeta,
        Credito,
        Remesa_Electronica
    }
}
