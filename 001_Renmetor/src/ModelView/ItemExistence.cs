namespace Renmetor.ModelView
{
    /// <summary>
    /// Stock of one item, as the e-commerce host's Itemstrackings/ExistenceItemRenmetor call lists it.
    /// </summary>
    public class ItemExistence
    {
        public int ItemId { get; set; }
        public decimal inStock { get; set; }
    }
}
