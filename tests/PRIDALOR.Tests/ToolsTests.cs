/*
 * Tests that BuildRandomString returns a length between both bounds, built only from the given
 * letters.
 */
using PRIDALOR.LIB;
using Xunit;

namespace PRIDALOR.Tests
{
  public class ToolsTests
  {
    [Fact]
    public void RandomStringHasLengthInRangeOfTheLetter()
    {
      string s = D5_Randomizer.BuildRandomString(3, 5, "x");
      Assert.InRange(s.Length, 3, 5);
      Assert.Equal(new string('x', s.Length), s);
    }
  }
}
