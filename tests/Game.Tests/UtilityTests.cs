using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    public class UtilityTests
    {
        [Fact]
        public void Md5GivesTheKnownDigestInBothCases()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.Encryption("abc"));
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", MD5.Encryption("abc", false));
        }
    }
}
