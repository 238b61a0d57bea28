/*
 * Declares turning a source string into a signature string.
 */
namespace Renmetor.Services
{
    public interface IBAC
    {
        string GenerateSignature(string source);
    }
}
