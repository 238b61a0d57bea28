/*
 * Computes order line amounts and promotion results by writing prices, discount values and display
 * strings straight onto Orden objects. retorno sets a line's totalAmount from quantity and price.
 * offer then settles on the first in-window promotion and either fills the promotion fields or
 * clears them. cuponDes and cuponBon apply a coupon promotion once a code is given and the line's
 * cupon_active flag is set. calcularBalance sums the lines, using the promoted total only for the
 * codePromotion values it checks. convertCurrency and convertBaseCurrency scale amounts by a rate
 * kept in secure storage under "amountCurrency".
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Renmetor.ModelView;
using Plugin.SecureStorage;

namespace Renmetor.Helpers
{
    public class CalculateAmount
    {
        /// <summary>
        /// Uses totalProm for lines whose codePromotion is DESPSELEC, or CUPONDES with cupon_active
        /// set, and totalAmount for all others, BONPRO and CUPONBON included. An empty collection
        /// gives 0, and a null one throws when foreach starts. Example: a DESPSELEC line with
        /// totalAmount 60 and totalProm 54 plus a plain line with totalAmount 25 gives 79.
        /// </summary>
        public decimal calcularBalance(ObservableCollection<Orden> ProductsList)
        {
            decimal amountBalance = default(decimal);

            foreach (Orden value in ProductsList)
            {
                if (value.codePromotion == "DESPSELEC" || (value.codePromotion == "CUPONDES" && value.cupon_active))
                {
                    amountBalance = amountBalance + Convert.ToDecimal(value.totalProm);
                }
                else
                {
                    amountBalance = amountBalance + Convert.ToDecimal(value.totalAmount);
                }
            }

            return amountBalance;
        }

        /// <summary>
        /// Writes cantidad * precio into orden.totalAmount as a side effect and returns it. It
        /// returns 0 instead when the product is zero or negative, but the field keeps the negative
        /// product. offer and cuponDes subtract from totalAmount, so this must run first whenever
        /// quantity or price changes. Example: cantidad 3 and precio 20 store and return 60.
        /// </summary>
        public decimal retorno(Orden orden)
        {
            decimal amount = default(decimal);

            orden.totalAmount = orden.cantidad * orden.precio;
            amount = orden.totalAmount;
            if (amount <= 0)
            {
                amount = default(decimal);
            }

            return amount;
        }

        /// <summary>
        /// Walks orden.promotions in order until one is active, has a releaseDate not after now,
        /// and has a startdate–deadline window containing now. Each promotion rejected before that
        /// point runs the clearing block, so when none qualifies the line ends with all promotion
        /// fields reset. The chosen promotion fills the fields, records a coupon code for a later
        /// cuponDes or cuponBon call, or clears the fields. In every case no later promotion is
        /// looked at.
        /// </summary>
        public void offer(Orden orden)
        {
            // Set as soon as a promotion is inside its date window, even when its quantity range
            // or type then leads to clearing, so only one in-window promotion is ever acted on.
            bool isChange = false;

            foreach (var promotion in orden.promotions)
            {
                if (!isChange)
                {
                    if (promotion.active == true)
                    {
                        if (promotion.releaseDate <= DateTime.Now)
                        {
                            //Fecha entre ofertas
                            if (DateTime.Now >= Convert.ToDateTime(promotion.startdate) && DateTime.Now <= Convert.ToDateTime(promotion.deadline))
                            {
                                isChange = true;
                                // Stored before the type is examined; the clearing branches below
                                // set it back to null.
                                orden.itemPromotionId = promotion.itemPromotionId;

                                // DESPSELEC is applied without the quantity range check that the
                                // other types go through.
                                if (promotion.promotionTypeUniqueCode == "DESPSELEC")
                                {
                                    orden.promValue = Convert.ToDecimal(promotion.value);
                                    orden.promType = promotion.itemPromotionTypeId;
                                    orden.promDescription = promotion.itemPromotion;
                                    // The discount is a percentage of precioBase over the whole
                                    // quantity, rounded to 2 decimals, while totalAmount came from
                                    // precio in retorno. Example: precioBase 20, promValue 10 and
                                    // cantidad 3 give prom 20 * 0.10 * 3 = 6.00, and with
                                    // totalAmount 60 totalProm is 54.00.
                                    orden.prom = Math.Round(((orden.precioBase) * (orden.promValue / 100) * orden.cantidad), 2);
                                    orden.totalProm = Math.Round((orden.totalAmount - (orden.prom)), 2);
                                    orden.isPromotion = true;
                                    orden.isDiscountPromo = true;

                                    // Shows the discounted unit price, 20 - 2 = 18.00 in the
                                    // example above, with group and decimal separators taken from
                                    // the current culture.
                                    orden.promString = "Prom.: " + orden.currency + string.Format("{0:#,##0.00}", (orden.precioBase - ((orden.precioBase) * (orden.promValue / 100))));
                                    orden.precioPromocion = (orden.precioBase - ((orden.precioBase) * (orden.promValue / 100)));
                                    orden.totalPromString = "Total Prom: " + orden.currency + string.Format("{0:#,##0.00}", (orden.totalProm));
                                    orden.codePromotion = "DESPSELEC";
                                }
                                else
                                {
                                    // endQuantity 0 means no upper bound. With startQuantity 5 and
                                    // endQuantity 0, any cantidad of 5 or more qualifies; with
                                    // endQuantity 10, cantidad 12 fails and the line is cleared.
                                    if (orden.cantidad >= promotion.startQuantity && (orden.cantidad <= promotion.endQuantity || promotion.endQuantity == 0))
                                    {
                                        if (promotion.promotionTypeUniqueCode == "BONPRO")
                                        {
                                            orden.promValue = Convert.ToDecimal(promotion.value);
                                            orden.promType = promotion.itemPromotionTypeId;
                                            orden.promDescription = promotion.itemPromotion;
                                            orden.totalProm = Convert.ToDecimal(promotion.value);
                                            orden.isPromotion = true;
                                            orden.isBonificationPromo = true;

                                            // prom and totalProm both hold the promotion value
                                            // itself rather than an amount derived from price, and
                                            // the unit price stays at precioBase; calcularBalance
                                            // uses totalAmount for BONPRO lines.
                                            orden.prom = orden.promValue;
                                            orden.totalProm = orden.promValue;
                                            orden.promString = "Bon.: " + orden.prom.ToString();
                                            orden.codePromotion = "BONPRO";
                                            orden.precioPromocion = orden.precioBase;
                                        }
                                        else
                                        {
                                            // Coupon types only record the code here and keep
                                            // isPromotion false, leaving the other promotion
                                            // fields as they were. Amounts are set later by
                                            // cuponDes or cuponBon when a matching code is given.
                                            if (promotion.promotionTypeUniqueCode == "CUPONDES")
                                            {
                                                orden.codePromotion = "CUPONDES";
                                                orden.cupon_code = promotion.CuponCode;
                                                orden.isPromotion = false;
                                            }
                                            else
                                            {
                                                if (promotion.promotionTypeUniqueCode == "CUPONBON")
                                                {
                                                    orden.codePromotion = "CUPONBON";
                                                    orden.cupon_code = promotion.CuponCode;
                                                    orden.isPromotion = false;
                                                }
                                                else
                                                {
                                                    // Any other type code clears the line, including
                                                    // codePromotion and itemPromotionId. The loop still
                                                    // stops because isChange is already true.
                                                    orden.prom = default(decimal);
                                                    orden.totalProm = default(decimal);
                                                    orden.promString = "";
                                                    orden.totalPromString = "";
                                                    orden.promDescription = "";
                                                    orden.codePromotion = "";
                                                    orden.itemPromotionId = default(Int32?);
                                                    orden.isPromotion = false;
                                                    orden.isBonificationPromo = false;
                                                    orden.isDiscountPromo = false;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        orden.prom = default(decimal);
                                        orden.totalProm = default(decimal);
                                        orden.promString = "";
                                        orden.totalPromString = "";
                                        orden.promDescription = "";
                                        orden.codePromotion = "";
                                        orden.itemPromotionId = default(Int32?);
                                        orden.isPromotion = false;
                                        orden.isBonificationPromo = false;
                                        orden.isDiscountPromo = false;
                                    }
                                }
                            }
                            else
                            {
                                // Outside the window, which includes both its ends, the line is
                                // cleared and the next promotion is tried.
                                orden.prom = default(decimal);
                                orden.totalProm = default(decimal);
                                orden.promString = "";
                                orden.totalPromString = "";
                                orden.promDescription = "";
                                orden.codePromotion = "";
                                orden.itemPromotionId = default(Int32?);
                                orden.isPromotion = false;
                                orden.isBonificationPromo = false;
                                orden.isDiscountPromo = false;
                            }
                        }
                        else
                        {
                            // A releaseDate still in the future clears the line and moves on to
                            // the next promotion.
                            orden.prom = default(decimal);
                            orden.totalProm = default(decimal);
                            orden.promString = "";
                            orden.totalPromString = "";
                            orden.promDescription = "";
                            orden.codePromotion = "";
                            orden.itemPromotionId = default(Int32?);
                            orden.isPromotion = false;
                            orden.isBonificationPromo = false;
                            orden.isDiscountPromo = false;
                        }
                    }
                    else
                    {
                        // An inactive promotion clears the line and moves on to the next
                        // promotion.
                        orden.prom = default(decimal);
                        orden.totalProm = default(decimal);
                        orden.promString = "";
                        orden.totalPromString = "";
                        orden.promDescription = "";
                        orden.codePromotion = "";
                        orden.itemPromotionId = default(Int32?);
                        orden.isPromotion = false;
                        orden.isBonificationPromo = false;
                        orden.isDiscountPromo = false;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the percentage discount of the first CUPONDES promotion whose CuponCode equals
        /// cupon_code exactly (case-sensitive) and whose quantity range admits cantidad, provided
        /// orden.cupon_active is true. break then keeps later entries from undoing it. Each entry
        /// that fails before a match clears prom, totalProm, the strings and the flags, but leaves
        /// codePromotion, cupon_code and itemPromotionId as offer set them. With no CUPONDES
        /// entries nothing changes.
        /// </summary>
        public void cuponDes(Orden orden, String cupon_code)
        {
            var items = from a in orden.promotions where a.promotionTypeUniqueCode == "CUPONDES" select a;
            foreach (var item in items)
            {
                // A null CuponCode on a CUPONDES entry throws here. With cupon_active false every
                // entry takes the clearing branch, so the line ends without a discount.
                if (item.CuponCode.Equals(cupon_code) && orden.cupon_active)
                {
                    if (orden.cantidad >= item.startQuantity && (orden.cantidad <= item.endQuantity || item.endQuantity == 0))
                    {
                        orden.promValue = Convert.ToDecimal(item.value);
                        orden.promType = item.itemPromotionTypeId;
                        orden.promDescription = item.itemPromotion;
                        // Same arithmetic as offer's DESPSELEC branch. Example: precioBase 50,
                        // promValue 20 and cantidad 2 give prom 20.00, and with totalAmount 100
                        // totalProm is 80.00, which calcularBalance uses while codePromotion is
                        // CUPONDES and cupon_active holds.
                        orden.prom = (Math.Round(((orden.precioBase) * (orden.promValue / 100) * orden.cantidad), 2));
                        orden.totalProm = (Math.Round((orden.totalAmount - (orden.prom)), 2));
                        orden.promString = "Prom.: " + orden.currency + string.Format("{0:#,##0.00}", (orden.precioBase - ((orden.precioBase) * (orden.promValue / 100))));
                        orden.precioPromocion = (orden.precioBase - ((orden.precioBase) * (orden.promValue / 100)));
                        orden.totalPromString = "Total Prom: " + orden.currency + string.Format("{0:#,##0.00}", (orden.totalProm));
                        orden.isPromotion = true;
                        orden.isDiscountPromo = true;
                        orden.isBonificationPromo = false;
                        break;
                    }
                    else
                    {
                        orden.prom = default(decimal);
                        orden.totalProm = default(decimal);
                        orden.promString = "";
                        orden.totalPromString = "";
                        orden.promDescription = "";
                        orden.isPromotion = false;
                        orden.isBonificationPromo = false;
                        orden.isDiscountPromo = false;
                    }
                }
                else
                {
                    orden.prom = default(decimal);
                    orden.totalProm = default(decimal);
                    orden.promString = "";
                    orden.totalPromString = "";
                    orden.promDescription = "";
                    orden.isPromotion = false;
                    orden.isBonificationPromo = false;
                    orden.isDiscountPromo = false;
                }
            }
        }

        /// <summary>
        /// Applies the first CUPONBON promotion whose code equals cupon_code and whose quantity
        /// range admits cantidad, while cupon_active is true, then stops. Unlike cuponDes, a code
        /// that does not match, or any entry when cupon_active is false, leaves the line untouched.
        /// Only a matching code whose quantity range excludes cantidad clears the fields.
        /// </summary>
        public void cuponBon(Orden orden, String cupon_code)
        {
            var items = from a in orden.promotions where a.promotionTypeUniqueCode == "CUPONBON" select a;
            foreach (var item in items)
            {
                if (item.CuponCode.Equals(cupon_code) && orden.cupon_active)
                {
                    if (orden.cantidad >= item.startQuantity && (orden.cantidad <= item.endQuantity || item.endQuantity == 0))
                    {
                        if (orden.cantidad >= item.startQuantity && (orden.cantidad <= item.endQuantity || item.endQuantity == 0))
                        {
                            orden.promValue = Convert.ToDecimal(item.value);
                            orden.promType = item.itemPromotionTypeId;
                            orden.promDescription = item.itemPromotion;
                            // As with BONPRO in offer, prom and totalProm hold the promotion value
                            // itself and the unit price stays at precioBase; calcularBalance keeps
                            // using totalAmount for CUPONBON lines.
                            orden.totalProm = Convert.ToDecimal(item.value);
                            orden.precioPromocion = orden.precioBase;
                            orden.prom = orden.promValue;
                            orden.totalProm = orden.promValue;
                            orden.promString = "Bon.: " + orden.prom.ToString();
                            orden.isBonificationPromo = true;
                            orden.isPromotion = true;
                            orden.isDiscountPromo = false;
                            break;
                        }
                        else
                        {
                            orden.prom = default(decimal);
                            orden.totalProm = default(decimal);
                            orden.promString = "";
                            orden.totalPromString = "";
                            orden.promDescription = "";
                            orden.isPromotion = false;
                            orden.isBonificationPromo = false;
                            orden.isDiscountPromo = false;
                        }
                    }
                    else
                    {
                        orden.prom = default(decimal);
                        orden.totalProm = default(decimal);
                        orden.promString = "";
                        orden.totalPromString = "";
                        orden.promDescription = "";
                        orden.isPromotion = false;
                        orden.isBonificationPromo = false;
                        orden.isDiscountPromo = false;
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies by the rate stored under "amountCurrency", which is read twice from secure
        /// storage; with no stored value the amount comes back unchanged. Convert.ToDecimal parses
        /// the stored string with the current culture and throws FormatException on text that is
        /// not a number. Example: amount 100 with a stored "3.5" returns 350.
        /// </summary>
        public decimal convertCurrency(decimal amount)
        {
            if(CrossSecureStorage.Current.GetValue("amountCurrency", null) != null)
            {
                decimal converted = amount * Convert.ToDecimal(CrossSecureStorage.Current.GetValue("amountCurrency", null));
                return converted;
            } else
            {
                return amount;
            }
        }

        /// <summary>
        /// Divides by the same stored rate convertCurrency multiplies by, so 350 with "3.5" returns
        /// 100. A stored rate of 0 makes the division throw DivideByZeroException, and with no
        /// stored value the amount is returned as is.
        /// </summary>
        public decimal convertBaseCurrency(decimal amount)
        {
            if (CrossSecureStorage.Current.GetValue("amountCurrency", null) != null)
            {
                decimal converted = amount / Convert.ToDecimal(CrossSecureStorage.Current.GetValue("amountCurrency", null));
                return converted;
            }
            else
            {
                return amount;
            }
        }
    }
}
