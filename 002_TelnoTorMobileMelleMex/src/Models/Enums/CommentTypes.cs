/*
 * Five comment categories, each with a ResourceText key. Their implicit values run from 0 to 4 in
 * declaration order, so reordering members changes every numeric value that is stored or compared.
 */
using TelnoTor.Mobile.MelleMex.Attributes;

namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum CommentTypes
    {
        [ResourceText("CommentTypesJobComment")]
        JobComment,
        
        [ResourceText("CommentTypesAdditionalJobComments")]
        AdditionalComment,
        
        [ResourceText("CommentTypesServicePlanComment")]
        ServicePlanComment,
        
        [ResourceText("CommentTypesSystemComment")]
        SystemComment,
        
        [ResourceText("CommentTypesSiteServiceComment")]
        SiteServiceComment
    }
}
