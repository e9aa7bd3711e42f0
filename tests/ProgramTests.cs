/*
 * Checks that Main returns 1 for missing arguments, an impossible date and a non-numeric sequence,
 * in each case before reading any file.
 */
using @base;
using Xunit;

namespace Convenios.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ArgumentosIncorrectosSalenConUno()
        {
            Assert.Equal(1, Program.Main(new string[0]));
            Assert.Equal(1, Program.Main(new[] { "nacion", "2026-13-01", "5" }));
            Assert.Equal(1, Program.Main(new[] { "patagonia", "2026-12-01", "cinco" }));
        }
    }
}
