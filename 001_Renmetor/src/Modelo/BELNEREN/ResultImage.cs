/*
 * Plain record for one file tied to a cItemId; unlike the neighbouring result types, it does not
 * derive from BaseModel.
 */
namespace Renmetor.Modelo.BELNEREN
{
    public class ResultImage
    {

		public int active { get; set; }
		public int cItemFileXrefId { get; set; }
		public int cItemId { get; set; }
		public string dataId { get; set; }
		public string fileurl { get; set; }
		public string nameFile { get; set; }
	}
}
