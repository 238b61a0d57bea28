/*
 * Declares a single platform hook that closes the running app.
 */
namespace Renmetor.Services
{
    public interface INativeHelper
    {
        void CloseApp();
    }
}
