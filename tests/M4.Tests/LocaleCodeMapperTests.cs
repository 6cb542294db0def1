/*
 * Checks that LocaleCodeMapper turns each listed long code into a short code and back unchanged,
 * that one code has the expected short form, and that an unmapped text passes through.
 */
using Xunit;

namespace M4.Tests
{
    public class LocaleCodeMapperTests
    {
        [Fact]
        public void LongAndShortCodesMapBothWays()
        {
            foreach (string code in new[] { "UseSelectProduct", "UseDefindProduct", "OnlyCurrentChart" })
            {
                Assert.Equal(code, LocaleCodeMapper.ToLongCode(LocaleCodeMapper.ToShortCode(code)));
            }
            Assert.Equal("使用畫面商品", LocaleCodeMapper.ToShortCode("UseSelectProduct"));
            Assert.Equal("EURUSD", LocaleCodeMapper.ToLongCode("EURUSD"));
        }
    }
}
