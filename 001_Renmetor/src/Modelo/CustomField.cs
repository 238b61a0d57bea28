namespace Renmetor.Modelo
{
    /// <summary>
    /// The value of a custom field of a record (regId) of a table (keyCodeTableName).
    /// </summary>
    public class CustomField : BaseModel
    {
        public int genCusFldValueId { get; set; }
        public string FielName { get; set; }
        public string keyCodeTableName { get; set; }
        public int regId { get; set; }
        public string value { get; set; }
        public string keyCodeType { get; set; }
    }
}
