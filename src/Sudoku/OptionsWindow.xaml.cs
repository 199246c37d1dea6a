/*
 * Lets the user edit an OptionsCollection in a dialog. When the window loads, each control is
 * filled from CollectionOfOptions; OK writes every control back into that same object and sets
 * DialogResult. The caller must assign its collection before the window loads and reads the
 * changes from it afterwards. RedrawBoard tells the caller whether a drawing option changed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sudoku
{
    /// <summary>
    /// Interaction logic for OptionsWindow.xaml
    /// </summary>
    public partial class OptionsWindow : Window
    {
        #region Constructor

        public OptionsWindow()
        {
            InitializeComponent();
            // A default collection, so the property is never null if the caller assigns none.
            CollectionOfOptions = new OptionsCollection();
        }
        #endregion

        #region Property definitions

        public OptionsCollection CollectionOfOptions { get; set; }
        #endregion

        #region Event handlers

        private void optionsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The collection is filled after construction, so show it only now
            OptionsCollection options = CollectionOfOptions;
            foreach (DifficultyRange dr in Miscellaneous.allDiffRanges)
                difficultyBox.Items.Add(ShownName(dr.Name));
            // Passed through ShownName like the items above, so the selected text matches one of
            // them.
            difficultyBox.SelectedItem = ShownName(options.Difficulty.Name);
            // The size box holds strings, so a RootSize of 3 selects "3"; OK converts it back with
            // Convert.ToInt32.
            sizeBox.SelectedValue = Convert.ToString(options.RootSize);
            symmetryBox.IsChecked = options.Symmetry;
            timerVisibleBox.IsChecked = options.TimerVisible;
            allowHintsBox.IsChecked = options.AllowHints;
            showCompletedBox.IsChecked = options.ShowCompleted;
            soundClickBox.IsChecked = options.SoundClick;
            arrangePossibilitiesBox.IsChecked = options.ArrangePossibilities;
            autoRemovePossibilitiesBox.IsChecked = options.AutoRemovePossibilities;
            gradeManualBox.IsChecked = options.GradeManual;
            alwaysLabelsBox.IsChecked = options.AlwaysLabels;
            symbolTypeBox.SelectedValue = options.SymbolType;
            ((TabItem)FindName(options.StartTab)).IsSelected = true;
        }  // End optionsWindow_Loaded

        /// <summary>
        /// Cancel is not handled here, so the collection keeps its old values unless OK is clicked.
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            OptionsCollection options = CollectionOfOptions;
            // Only these change how the current board is drawn
            options.RedrawBoard = options.ShowCompleted != showCompletedBox.IsChecked
                || options.ArrangePossibilities != arrangePossibilitiesBox.IsChecked
                || options.AlwaysLabels != alwaysLabelsBox.IsChecked;
            options.RootSize = Convert.ToInt32(sizeBox.SelectedValue);
            options.Difficulty = Miscellaneous.DifficultyFromName(Convert.ToString(difficultyBox.SelectedItem));
            // Comparing with true turns an unchecked or indeterminate (null) box into false.
            options.Symmetry = symmetryBox.IsChecked == true;
            options.TimerVisible = timerVisibleBox.IsChecked == true;
            options.AllowHints = allowHintsBox.IsChecked == true;
            options.ShowCompleted = showCompletedBox.IsChecked == true;
            options.SoundClick = soundClickBox.IsChecked == true;
            options.ArrangePossibilities = arrangePossibilitiesBox.IsChecked == true;
            options.AutoRemovePossibilities = autoRemovePossibilitiesBox.IsChecked == true;
            options.GradeManual = gradeManualBox.IsChecked == true;
            options.AlwaysLabels = alwaysLabelsBox.IsChecked == true;
            options.SymbolType = Convert.ToString(symbolTypeBox.SelectedValue);
            // Closes the dialog and reports acceptance to the ShowDialog caller.
            DialogResult = true;
        }  // End okButton_Click
        #endregion

        #region Auxiliary methods

        private static string ShownName(string diffName)  // "Unknown" is offered as "Any"
        {
            if (diffName == "Unknown")
                return "Any";
            return diffName;
        }
        #endregion
    }
}
