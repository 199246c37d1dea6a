/*
 * Declares the game's routed UI commands as static read-only fields. Each one has display text, a
 * command name, CustomCommands as its owner type and, for most, a keyboard gesture. WPF routes an
 * invoked command to whichever CommandBinding handles it, and a gesture triggers the command just
 * as a menu item or button bound to it would. Three commands pass null instead of a gesture
 * collection, so they have no shortcut.
 */
using System.Windows.Input;
namespace Sudoku
{
    public static class CustomCommands
    {
        /// <summary>
        /// The first argument is the text shown in menus, the second the command's name. Alt+F4 is
        /// also the standard window-close key.
        /// </summary>
        public static readonly RoutedUICommand Exit = new RoutedUICommand
                (
                        "Exit",
                        "Exit",
                        typeof(CustomCommands),
                        new InputGestureCollection()
                        {
                                        new KeyGesture(Key.F4, ModifierKeys.Alt)
                        }
                );
        public static readonly RoutedUICommand ShowPossibilities = new RoutedUICommand
        (
                "Show Possibilities",
                "ShowPossibilities",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.B, ModifierKeys.Control)
                }
        );
        public static readonly RoutedUICommand ClearPossibilities = new RoutedUICommand
        (
                "Clear Possibilities",
                "ClearPossibilities",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.C, ModifierKeys.Control)
                }
        );
        /// <summary>
        /// KeyGesture accepts function keys with no modifier, whereas most letter keys require one.
        /// That is why F3 and F5 can stand alone while the letter shortcuts use Control.
        /// </summary>
        public static readonly RoutedUICommand CheckSolution = new RoutedUICommand
        (
                "Check Solution",
                "CheckSolution",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.F3, ModifierKeys.None)
                }
        );
        /// <summary>
        /// The null gesture collection leaves Restart with no keyboard shortcut of its own.
        /// </summary>
        public static readonly RoutedUICommand Restart = new RoutedUICommand
        (
                "Restart Game",
                "Restart",
                typeof(CustomCommands),null
        );
        public static readonly RoutedUICommand PauseGame = new RoutedUICommand
        (
                "Pause Game",
                "PauseGame",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.F5, ModifierKeys.None)
                }
        );
        /// <summary>
        /// Like Restart and About, this has no shortcut.
        /// </summary>
        public static readonly RoutedUICommand ShowSolution = new RoutedUICommand
        (
                "Show Solution",
                "ShowSolution",
                typeof(CustomCommands),null
        );
        public static readonly RoutedUICommand Options = new RoutedUICommand
        (
                "Options",
                "Options",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.E, ModifierKeys.Control)
                }
        );
        public static readonly RoutedUICommand ChooseLevel = new RoutedUICommand
        (
                "Choose Level",
                "ChooseLevel",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.D, ModifierKeys.Control)
                }
        );
        /// <summary>
        /// Uses Ctrl+F9 rather than F9 alone.
        /// </summary>
        public static readonly RoutedUICommand GiveHint = new RoutedUICommand
        (
                "Give Hint",
                "GiveHint",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.F9, ModifierKeys.Control)
                }
        );
        public static readonly RoutedUICommand ShowWrong = new RoutedUICommand
        (
                "Show Wrong",
                "ShowWrong",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.W, ModifierKeys.Control)
                }
        );
        public static readonly RoutedUICommand About = new RoutedUICommand
        (
                "About",
                "About",
                typeof(CustomCommands),null
        );
                /// <summary>
                /// Ctrl+M switches to manual entry, and the next command, Ctrl+V, belongs with it.
                /// </summary>
                public static readonly RoutedUICommand Manual = new RoutedUICommand
        (
                "Manual Entry",
                "Manual",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.M, ModifierKeys.Control)
                }
        );
        public static readonly RoutedUICommand VerifyManual = new RoutedUICommand
        (
                "Verify Manual",
                "VerifyManual",
                typeof(CustomCommands),
                new InputGestureCollection()
                {
                    new KeyGesture(Key.V, ModifierKeys.Control)
                }
        );

    }
}
