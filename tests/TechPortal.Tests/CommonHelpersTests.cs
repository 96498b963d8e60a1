using TechPortal.Common.Enums;
using TechPortal.Common.Helpers;
using Xunit;

namespace TechPortal.Tests
{
    public class CommonHelpersTests
    {
        [Theory]
        [InlineData("", MachineOs.All)]
        [InlineData("Android", MachineOs.Android)]
        [InlineData("Windows", MachineOs.Unknown)]
        public void MachineOsParse_TakesEmptyAsAllAndUnknownNamesAsUnknown(string input, MachineOs expected)
        {
            Assert.Equal(expected, MachineOsHelper.Parse(input));
        }
    }
}
