/*
 * Declares saving a named picture from text, by default under location "temp", and saving a QR
 * from text.
 */
namespace Renmetor.Services
{
    public interface ISaveImageDevice
    {
     bool SavePictureToDisk(string name, string text, string location = "temp");
     
     bool SaveMyQR(string text);
    }
}
