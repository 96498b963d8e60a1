/*
 * Checks three shared helpers on their own: MachineOsHelper.Parse, the result value read from an
 * ApiResponse, and PhoneInfo equality.
 */
using TechPortal.Common.Enums;
using TechPortal.Common.Helpers;
using ApiResponse = TechPortal.Common.Models.ApiResponse<int>;
using TelnoTor.Mobile.BusinessObjects;
using Xunit;

namespace TechPortal.Tests
{
    public class CommonHelpersTests
    {
        /// <summary>
        /// An empty name maps to All, and a name the parser doesn't know maps to Unknown.
        /// </summary>
        [Theory]
        [InlineData("", MachineOs.All)]
        [InlineData("Android", MachineOs.Android)]
        [InlineData("Windows", MachineOs.Unknown)]
        public void MachineOsParse_TakesEmptyAsAllAndUnknownNamesAsUnknown(string input, MachineOs expected)
        {
            Assert.Equal(expected, MachineOsHelper.Parse(input));
        }

        [Fact]
        public void ApiResponseResult_IsTheValueOnlyWhenTheCallSucceeded()
        {
            Assert.Equal(5, ApiResponseHelper.CreateSuccessResponse(5).GetResultValue());
            // A failed response gives 0 even though its Result holds 5, and a null response also
            // gives 0 instead of throwing.
            Assert.Equal(0, new ApiResponse { Result = 5, IsSuccess = false }.GetResultValue());
            Assert.Equal(0, ((ApiResponse)null).GetResultValue());
        }

        [Fact]
        public void PhoneInfo_IsEqualByNumberTypeAndSequence()
        {
            var phone = new PhoneInfo { Phone = "5550104444", PhoneType = "Cell", Seqno = 1 };

            // Equal number, type and sequence make two instances equal; a different Seqno alone
            // makes them unequal.
            Assert.True(phone == new PhoneInfo { Phone = "5550104444", PhoneType = "Cell", Seqno = 1 });
            Assert.True(phone != new PhoneInfo { Phone = "5550104444", PhoneType = "Cell", Seqno = 2 });
            // Comparing with null gives false rather than throwing.
            Assert.False(phone == null);
        }
    }
}
