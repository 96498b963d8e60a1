/*
 * Holds a subtype's id and name together with its ParentTypeId.
 */
namespace TelnoTor.Mobile.BusinessObjects
{
    public class TimeOffSubType 
    {
        public int SubTypeId { get; set; }
        public string Name { get; set; }
        public int ParentTypeId { get; set; }
    }
}
