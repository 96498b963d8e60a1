/*
 * Groups of task hazard items, numbered explicitly from 1 to 3.
 */
namespace TelnoTor.Mobile.MelleMex.Models.Enums
{
    public enum JhaTaskHazardGroup
    {
        JobsAndTasks = 1,

        HazardsAndCauses = 2,

        SolutionsAndControls = 3
    }
}
