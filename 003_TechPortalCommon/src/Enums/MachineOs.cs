/*
 * Device platforms; MachineOsHelper.Parse returns All for empty input and Unknown for text it
 * cannot parse.
 */
namespace TechPortal.Common.Enums
{
    public enum MachineOs
    {
        Unknown = 0,

        All = 1,

        Android = 2,

        iOS = 3
    }
}
