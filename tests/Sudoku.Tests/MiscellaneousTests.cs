/*
 * Tests the static helpers in Miscellaneous: turning difficulty names into level ranges,
 * translating cell values to and from shown symbols under a shared symbol setting, and keeping
 * values under the current user's registry key. The symbol and registry tests change shared state,
 * so each undoes its change in a finally block.
 */
using Microsoft.Win32;
using Xunit;

namespace Sudoku.Tests
{
    public class MiscellaneousTests
    {
        [Fact]
        public void DifficultyFromNameFindsSingleAndMultiLevelRanges()
        {
            // A single name gives equal bounds, as Tricky gives 3 to 3.
            DifficultyRange tricky = Miscellaneous.DifficultyFromName("Tricky");
            Assert.Equal("Tricky", tricky.Name);
            Assert.Equal(3, tricky.MinLevel);
            Assert.Equal(3, tricky.MaxLevel);
            Assert.False(tricky.IsMulti);

            // A name of the form "A to B" spans both named levels, here 2 to 4.
            DifficultyRange range = Miscellaneous.DifficultyFromName("Moderate to Difficult");
            Assert.Equal(2, range.MinLevel);
            Assert.Equal(4, range.MaxLevel);
            Assert.True(range.IsMulti);

            // Names that match no level, "Any" included, come back as Unknown spanning 0 to 5.
            DifficultyRange any = Miscellaneous.DifficultyFromName("Any");
            Assert.Equal("Unknown", any.Name);
            Assert.Equal(0, any.MinLevel);
            Assert.Equal(5, any.MaxLevel);

            Assert.Equal("Unknown", Miscellaneous.DifficultyFromName("Impossible").Name);
        }

        [Fact]
        public void SymbolSetsTranslateBothWays()
        {
            try
            {
                // With set "1", value 0 shows as "1", 15 as "G", and "A" reads back as 9.
                Miscellaneous.SetSymbolXlat("1");
                Assert.Equal("1", 0.VisibleValue());
                Assert.Equal("G", Miscellaneous.VisibleValue(15));
                Assert.Equal(9, Miscellaneous.InvisibleValue("A"));

                Miscellaneous.SetSymbolXlat("0");
                Assert.Equal("0", 0.VisibleValue());
                Assert.Equal(15, Miscellaneous.InvisibleValue("F"));

                Miscellaneous.SetSymbolXlat("A");
                Assert.Equal("A", 0.VisibleValue());
                // Set "A" accepts lowercase input and gives -1 for a symbol outside the set.
                Assert.Equal(2, Miscellaneous.InvisibleValue("c"));
                Assert.Equal(-1, Miscellaneous.InvisibleValue("1"));
            }
            finally
            {
                // Puts the "1" set back even when an assert above fails.
                Miscellaneous.SetSymbolXlat("1");
            }
        }

        [Fact]
        public void PermanentValuesAreKeptInTheRegistry()
        {
            const string valueName = "Sudoku.Tests value";
            // Creates the key first so the read and write below have it.
            Miscellaneous.CreateRegistryKey();
            try
            {
                Assert.Equal("default", Miscellaneous.GetPermanentValue(valueName, "default"));
                Miscellaneous.SetPermanentValue(valueName, "Tricky");
                Assert.Equal("Tricky", Miscellaneous.GetPermanentValue(valueName, "default"));
            }
            finally
            {
                // Passing false makes the delete skip a value that was never written instead of
                // throwing.
                Registry.CurrentUser.OpenSubKey(Miscellaneous.registryPath, true).DeleteValue(valueName, false);
            }
        }
    }
}
