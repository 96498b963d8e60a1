/*
 * Handles an entity together with the API response returned for it.
 */
using TelnoTor.Mobile.BusinessObjects;

namespace TelnoTor.Mobile.MelleMex.Managers.Interfaces
{
    /// <summary>
    /// TResponse must be TpApiResponse or a type derived from it.
    /// </summary>
    public interface IErrorHandler<TEntity, TResponse>
        where TEntity : class
        where TResponse : TpApiResponse
    {
        void Handle(TEntity entity, TResponse response);
    }
}
