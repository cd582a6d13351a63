/*
 * Checks that TelmerioHardwareId hashes input plus salt to a fixed upper-case SHA-512 hex digest,
 * that a different salt changes the hash, and that the hardware id is null where WMI cannot be
 * reached.
 */
using IxriRa;
using Xunit;

namespace IxriRa.Tests
{
    public class TelmerioHardwareIdTests
    {
        [Fact]
        public void Sha512HashIsTheUpperCaseDigestOfInputAndSalt()
        {
            var id = new TelmerioHardwareId();
            // sha512sum of "machine-idpepper"
            Assert.Equal("DAA3C142AE6416BA7B8F8FB73571E2580C246617044C9244F9F7BB579737EA7DFB5EB7D7906E2E4BBE8385F131250BD6567BDC63C2F746A65953CBDEC7EF666D", id.getSHA512Hash("machine-id", "pepper"));
            Assert.NotEqual(id.getSHA512Hash("machine-id", "pepper"), id.getSHA512Hash("machine-id", "salt"));
        }

        [Fact]
        public void HardwareIdIsNullWhereWmiCannotBeReached()
        {
            Assert.Null(new TelmerioHardwareId().GetHardwareID());
        }
    }
}
