/*
 * Shows the end-of-game page. dieReason chooses which of two images appears, and IsNewHighScore
 * reveals the score-posting form. The Score setter both stores the number and displays it with
 * thousands separators. Loaded reads the public fields, so they must be set before the control
 * enters the tree, as GameScreen does before navigating. A click on the page or the button
 * replaces it with a new Title through the hosting PageSwitcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace InabaUwa
{
  public partial class GameOver : UserControl
  {
    private int score;

    /// <summary>
    /// InvariantCulture "N0" turns 12345 into "12,345" whatever the machine's locale.
    /// </summary>
    public int Score { set { score = value; ScoreText.Text = System.String.Format( "{0}", value.ToString( "N0", System.Globalization.CultureInfo.InvariantCulture ) ); } }
    public bool IsAllClear;
    public bool IsNewHighScore;
    public DieReason dieReason;

    public GameOver( FrameworkElement parent )
    {
      InitializeComponent( );
    }

    private void UserControl_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
    {
      // This needs the control to be hosted directly as a PageSwitcher's content; otherwise the
      // cast yields null.
      PageSwitcher pageSwitcher = this.Parent as PageSwitcher;
      Title title = new Title( );
      pageSwitcher.Navigate( title );
    }

    private void BtnToTitle_Click( object sender, RoutedEventArgs e )
    {
      PageSwitcher pageSwitcher = this.Parent as PageSwitcher;
      Title title = new Title( );
      pageSwitcher.Navigate( title );
    }

    private void UserControl_Loaded( object sender, RoutedEventArgs e )
    {
      // Only Beki shows the first image; every other reason shows the second.
      if ( dieReason == DieReason.Beki )
      {
        GameOver01Image.Visibility = Visibility.Visible;
        GameOver02Image.Visibility = Visibility.Collapsed;
      }
      else
      {
        GameOver01Image.Visibility = Visibility.Collapsed;
        GameOver02Image.Visibility = Visibility.Visible;
      }
      if ( IsNewHighScore == true )
      {
        HighScoreControl.Visibility = Visibility.Visible;
        // The posting form gets the plain number, such as "12345", without separators.
        HighScoreControl.Score = score.ToString( );
      }
    }
  }
}
