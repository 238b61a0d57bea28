/*
 * A BaseModel subclass that pairs an item id with an original_UM_Id and holds no logic.
 */
namespace Renmetor.Modelo
{
    public class TamañoDeVentaPorItem : BaseModel
    {
        public int itemId { get; set; }
        public int original_UM_Id { get; set; }
    }
}
