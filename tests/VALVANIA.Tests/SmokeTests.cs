using Xunit;

namespace VALVANIA.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Placeholder() => Assert.True(true);
    }
}
