/*
 * Title screen showing the stored highest score. Start asks the parent PageSwitcher to show a new
 * GameScreen built with that switcher, and the high-score button asks HighScoreControl to fetch
 * scores.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace InabaUwa
{
    public partial class Title : UserControl
    {

        public Title()
        {
            InitializeComponent();
            TextBlockHighScore.Text = HighScore._highestScore;
        }

        private void StartButton_Click( object sender, RoutedEventArgs e )
        {
            BeToGame();
        }

        private void BeToGame()
        {
            // Title must sit directly inside a PageSwitcher; otherwise the cast gives null.
            PageSwitcher parentControl = this.Parent as PageSwitcher;
            GameScreen gameScreen = new GameScreen( parentControl );
            parentControl.Navigate( gameScreen );
        }

        private void HighScoreButton_Click( object sender, RoutedEventArgs e )
        {
            this.HighScoreControl.GetHighScore();
        }
    }
}
