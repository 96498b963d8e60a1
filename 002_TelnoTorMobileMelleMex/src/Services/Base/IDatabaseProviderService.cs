/*
 * Declares a single synchronous, parameterless setup call with no return value.
 */
namespace TelnoTor.Mobile.MelleMex.Services.Base
{
    public interface IDatabaseProviderService
    {
        void SetupProvider();
    }
}
