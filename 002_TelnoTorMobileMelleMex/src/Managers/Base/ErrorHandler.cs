using System;
using System.Collections.Generic;
using TelnoTor.Mobile.BusinessObjects;
using TelnoTor.Mobile.BusinessObjects.Enums;
using TelnoTor.Mobile.MelleMex.Helpers;
using TelnoTor.Mobile.MelleMex.Managers.Interfaces;

namespace TelnoTor.Mobile.MelleMex.Managers.Base
{
    /// <summary>
    /// Runs, for each error of the response that has a node, that node's action on the entity.
    /// Derived handlers fill Nodes in their constructor.
    /// </summary>
    public abstract class ErrorHandler<TEntity, TResponse> : IErrorHandler<TEntity, TResponse>
        where TEntity : class
        where TResponse : TpApiResponse
    {
        protected Dictionary<TpApiError, Action<TEntity, TResponse>> Nodes { get; set; } = new Dictionary<TpApiError, Action<TEntity, TResponse>>();

        public void Handle(TEntity entity, TResponse response)
        {
            if (response == null)
            {
                return;
            }

            foreach (var node in Nodes)
            {
                if (response.IsErrorExist(node.Key))
                {
                    node.Value(entity, response);
                }
            }
        }
    }
}
