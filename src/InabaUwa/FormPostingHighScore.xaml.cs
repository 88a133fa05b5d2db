/*
 * Lets the player post a score under a name and shows the ranking table, all through one Ranking
 * object. Submit posts, and Ranking's two events report back. An error shows its message and
 * re-enables Submit. Received data fills the grid and switches to the result panel. GetHighScore
 * opens the result panel directly, while Cancel and Close hide the whole control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameHelper;

namespace InabaUwa
{
  public partial class FormPostingHighScore : UserControl
  {
    private string score;
    /// <summary>
    /// The score is kept as text and passed unchanged to PostScore.
    /// </summary>
    public string Score { set { score = value; TextBlockScore.Text = value; } }

    private Ranking ranking = new Ranking( );

    public FormPostingHighScore( )
    {
      InitializeComponent( );
      ranking.RankingError+=new GameHelper.Ranking.RankingErrorHandler(error);
      ranking.RankingReceive += new GameHelper.Ranking.RankingReceiveHandler( receive );

      Result.Visibility = Visibility.Collapsed;
    }

    private void BtnSubmit_Click( object sender, RoutedEventArgs e )
    {
      // Only an empty name is refused; a name of spaces is posted.
      if ( TextName.Text == "" )
      {
        System.Windows.MessageBox.Show("Input your name.");
        return;
      }

      ranking.PostScore( TextName.Text, score );
      // Submit stays disabled until the error handler turns it back on, so a successful post can't
      // be sent twice.
      BtnSubmit.IsEnabled = false;
    }

    private void BtnCancel_Click( object sender, RoutedEventArgs e )
    {
      // The pending request is cancelled before the control hides.
      ranking.Cancel( );
      PostingCanvas.Visibility = Visibility.Collapsed;
      Result.Visibility = Visibility.Collapsed;
      Visibility = Visibility.Collapsed;
    }

    public void GetHighScore( )
    {
      PostingCanvas.Visibility = Visibility.Collapsed;
      Result.Visibility = Visibility.Visible;

      // The result panel is already visible, and receive fills it when data arrives.
      ranking.GetScore( );
      
      Visibility = Visibility.Visible;
    }

    private void error( object sender, RankingErrorEventArgs e )
    {
      MessageBox.Show( e.Error );
      BtnSubmit.IsEnabled = true;
    }
    private void receive( object sender, RankingReceiveEventArgs e )
    {
      DataGridRanking.ItemsSource = e.data;
      PostingCanvas.Visibility = Visibility.Collapsed;
      Result.Visibility = Visibility.Visible;
    }

    private void ButtonClose_Click( object sender, RoutedEventArgs e )
    {
      PostingCanvas.Visibility = Visibility.Collapsed;
      Result.Visibility = Visibility.Collapsed;
      Visibility = Visibility.Collapsed;
    }
  }
}
