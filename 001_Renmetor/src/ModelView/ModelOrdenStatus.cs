using System.Collections.Generic;

namespace Renmetor.ModelView
{
    #region ModelView Order Process Status
    public class StatusOrderBELNEREN
    {
        public int cOrderId { set; get; }
        public int type { set; get; }
        public int cProcessStatusId { set; get; }
        public string processStatusName { set; get; }
    }

    /// <summary>
    /// Request body for a status lookup, using the same cOrderId and type pair that identify a
    /// StatusOrderBELNEREN row.
    /// </summary>
    public class BodyGetStatusOrderBELNEREN
    {
        public int cOrderId { set; get; }
        public int type { set; get; }
    }

    /// <summary>
    /// Paged reply. Result holds this page's rows, while TotalRecords and RemainingRecords count
    /// the whole set. Servertime stays as text.
    /// </summary>
    public class SaveOrderStatusResult
    {
        public int LastPageNumber { get; set; }
        public int RemainingRecords { get; set; }
        public string Servertime { get; set; }
        public string Table { get; set; }
        public int TotalRecords { get; set; }
        public List<StatusOrderBELNEREN> Result { get; set; }
    }
    #endregion
}
