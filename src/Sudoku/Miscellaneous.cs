/*
 * Holds shared static helpers for the puzzle: tables that map difficulty names to level spans and
 * levels to numeric bounds, per-user registry storage for settings, and a symbol table that turns
 * cell values 0 to 15 into shown characters and back. GetPermanentValue and SetPermanentValue only
 * open the registry key, so CreateRegistryKey has to run before them. The symbol table is one
 * static string, so SetSymbolXlat changes how every later VisibleValue and InvisibleValue call
 * translates. The level numbers 0 to 5 used in allDiffRanges match the six rows of allDiffLevels.
 * Also declares the options bag, the two difficulty record types and the game-state enums.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Sudoku
{
    //-----------------------------------------------------------------

    static class Miscellaneous
    {
        //--------------------  registry access  -------------------------

        public const string registryPath = @"Software\Contoso Puzzles\Sudoku";
        /// <summary>
        /// Parent of registryPath; CreateRegistryKey checks and creates this level before the full
        /// path.
        /// </summary>
        public const string registrySubPath = @"Software\Contoso Puzzles";

        //--------------------  value translator  ------------------------

        const string xlatString0 = "0123456789ABCDEF";
        /// <summary>
        /// Each table has 16 symbols, so values 0 through 15 can be shown; this one is shifted by
        /// one, so internal value 0 shows as "1".
        /// </summary>
        const string xlatString1 = "123456789ABCDEFG";
        const string xlatStringA = "ABCDEFGHIJKLMNOP";

        /// <summary>
        /// Active table shared by all translation calls; it starts as the 1-based set until
        /// SetSymbolXlat picks another.
        /// </summary>
        static string xlatString = xlatString1;

        //--------------------  convert manual start slider  -------------

        public static DateTime convertManualStart;

        //--------------------  difficulty-level--to-range conversion  ---

        public static DifficultyLevel[] allDiffLevels =
            {
                new DifficultyLevel(1,  0,   0,   0,   0),
                new DifficultyLevel(2,  1,   9,   1,  14),
                new DifficultyLevel(4, 10,  49,  15, 184),
                new DifficultyLevel(7, 50,  99, 185, 374),
                new DifficultyLevel(13,100, 319, 375, 549),
                new DifficultyLevel(19,320,10000,550,10000)
            };

        //--------------------  name--to-difficulty-range conversion  ----

        public static DifficultyRange[] allDiffRanges =
            {
                new DifficultyRange("Very Easy", 0, 0),
                new DifficultyRange("Easy", 1, 1),
                new DifficultyRange("Moderate", 2, 2),
                new DifficultyRange("Tricky", 3, 3),
                new DifficultyRange("Difficult", 4, 4),
                new DifficultyRange("Expert", 5, 5),
                new DifficultyRange("Unknown", 0, 5),
                new DifficultyRange("Very Easy to Moderate", 0, 2),
                new DifficultyRange("Moderate to Difficult", 2, 4),
                new DifficultyRange("Tricky to Expert", 3, 5),
                new DifficultyRange("Difficult to Expert", 4, 5)
            };

        /// <summary>
        /// Finds the table entry whose Name equals diffName exactly, case included, and returns a
        /// new copy of it. "Any" is treated as "Unknown", and a name not in allDiffRanges also
        /// yields Unknown spanning levels 0 to 5. Example: "Tricky" gives 3..3 and "Any" gives
        /// Unknown 0..5.
        /// </summary>
        public static DifficultyRange DifficultyFromName(string diffName)
        {
            DifficultyRange result = new DifficultyRange("Unknown", 0, 5);
            if(diffName == "Any")
                diffName = "Unknown";
            foreach(DifficultyRange dr in allDiffRanges)
            {
                // The loop does not stop at a match, but the names in the table are distinct, so
                // at most one entry is copied.
                if(diffName == dr.Name)
                {
                    result = new DifficultyRange(diffName, dr.MinLevel, dr.MaxLevel);
                }
            }
            return result;
        }

        //--------------------  registry access  -------------------------

        public static void CreateRegistryKey()
        {
            // Creates the parent key first and then the full path. CreateSubKey returns an open
            // key, which is closed straight away because only its existence matters here.
            using(RegistryKey subKey = Registry.CurrentUser.OpenSubKey(registrySubPath))
                if(subKey == null)
                    Registry.CurrentUser.CreateSubKey(registrySubPath).Close();
            using(RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath))
                if(key == null)
                    Registry.CurrentUser.CreateSubKey(registryPath).Close();
        }

        /// <summary>
        /// Reads a value under the per-user key and falls back to defaultValue when that name has
        /// not been stored yet, so callers get a usable object on first run. The returned object
        /// has whatever type the registry holds for that name.
        /// </summary>
        public static Object GetPermanentValue(string variableName, Object defaultValue)
        {
            Object permanentValue;
            using(RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath))
                permanentValue = key.GetValue(variableName);
            if(permanentValue == null)
                return defaultValue;
            return permanentValue;
        }

        public static void SetPermanentValue(string variableName, Object variableValue)
        {
            // Opens the key writable (the true argument), which SetValue needs. It relies on
            // CreateRegistryKey having made the key.
            using(RegistryKey key = Registry.CurrentUser.OpenSubKey(registryPath, true))
                key.SetValue(variableName, variableValue);
        }

        //--------------------  value translator  ------------------------

        public static
        string XlatString
        {
            get
            {
                return xlatString;
            }
        }

        /// <summary>
        /// Returns the symbol at position internalValue in the active table. With the default
        /// table, 0 shows "1" and 9 shows "A"; with the "0" table, 9 shows "9". internalValue must
        /// lie between 0 and 15.
        /// </summary>
        public static
        string VisibleValue(this int internalValue)
        {
            return Convert.ToString( xlatString[internalValue] );
        }

        /// <summary>
        /// Reverses VisibleValue. It upper-cases the input so letters match in either case, then
        /// returns their position in the active table, or -1 when they are absent. Example: with
        /// the "A" table, "c" becomes "C" and returns 2.
        /// </summary>
        public static
        int InvisibleValue(string s)
        {
            s = s.ToUpper();
            return xlatString.IndexOf(s);
        }

        /// <summary>
        /// Chooses the table by code: "0" gives the 0-based digits and "A" gives letters. Any other
        /// string, null included, falls to the 1-based default.
        /// </summary>
        public static
        void SetSymbolXlat(string symbolType)
        {
            switch(symbolType)
            {
                case "0":
                    xlatString = xlatString0;
                    break;
                case "A":
                    xlatString = xlatStringA;
                    break;
                default:
                    xlatString = xlatString1;
                    break;
            }
        }
    }

    //--------------------  for options/preferences  -------------------

    public class OptionsCollection
    {
        /// <summary>
        /// Holds a DifficultyRange, so it can be a single level or a span of levels.
        /// </summary>
        public DifficultyRange Difficulty { get; set; }
        public int RootSize { get; set; }

        public bool TimerVisible { get; set; }
        public bool ShowCompleted { get; set; }

        public string SymbolType { get; set; }
        public string WindowTitle { get; set; }

        public bool SoundClick { get; set; }
        public bool ArrangePossibilities { get; set; }
        public bool AutoRemovePossibilities { get; set; }
        public bool GradeManual { get; set; }
        public bool Symmetry { get; set; }
        public bool AllowHints { get; set; }
        public bool AlwaysLabels { get; set; }

        public bool RedrawBoard { get; set; }

        public string StartTab { get; set; }
    }

    //--------------------  difficulty tables  -------------------------

    public class DifficultyRange
    {
        public string Name { get; }
        public int MinLevel { get; }
        public int MaxLevel { get; }

        /// <summary>
        /// True when the range covers more than one level. For example, Easy (1..1) gives false and
        /// Unknown (0..5) gives true.
        /// </summary>
        public bool IsMulti
        {
            get
            {
                return MaxLevel > MinLevel;
            }
        }

        public DifficultyRange(string name, int minLevel, int maxLevel)
        {
            Name = name;
            MinLevel = minLevel;
            MaxLevel = maxLevel;
        }
    }

    /// <summary>
    /// One row of allDiffLevels. In that table the small and large total bounds run on from row to
    /// row, for example 1–9 and then 10–49.
    /// </summary>
    public class DifficultyLevel
    {
        public int MaxAlgorithm { get; }
        public int MinTotal { get; }
        public int MaxTotal { get; }
        public int MinTotalLarge { get; }
        public int MaxTotalLarge { get; }

        public DifficultyLevel(int maxAlgorithm, int minTotal, int maxTotal, int minTotalLarge, int maxTotalLarge)
        {
            MaxAlgorithm = maxAlgorithm;
            MinTotal = minTotal;
            MaxTotal = maxTotal;
            MinTotalLarge = minTotalLarge;
            MaxTotalLarge = maxTotalLarge;
        }
    }

    //--------------------  game states  -------------------------------

    public enum Status { Active, Paused, Manual, Finished, Revealed }

    public enum StartType { Created, Incomplete, Recursed, Analysed }

    public enum GroupType { row, column, block }
}
