using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Controls;
using Xunit;

namespace InabaUwa.Tests
{
  /// <summary>
  /// Frame counts: Start runs 60 frames, the first shot leaves Udongein on the 62nd, and it touches
  /// Tewi from the 221st to the 228th; the page of a game over shows
  /// on the 59th frame after the end.
  /// </summary>
  public class GameTests
  {
    [Fact]
    public void StartShowsTitleWithDefaultBest( )
    {
      string shown = Typed.OnNewStore( ).Run( "show" );
      Assert.Contains( "StartButton: \n", shown );
      Assert.Contains( "TextBlockHighScore: 2,000\n", shown );
    }

    [Fact]
    public void PlayFiresBulletsThatScoreWhenPast( )
    {
      Typed host = Typed.OnNewStore( );
      host.Run( "click StartButton", "frames 60" );
      Assert.Equal( 2, GameScreen.Instance.CharactersCanvas.Children.Count );
      host.Run( "frames 2" );
      Assert.Equal( 3, GameScreen.Instance.CharactersCanvas.Children.Count );
      Assert.Single( GameScreen.Instance.EffectCanvas.Children );
      Assert.Single( GameScreen.Instance.LayoutRoot.Children.OfType<MediaElement>( ) );
      // Held past the first bullet, let go for a frame before the meter fills, held again.
      string shown = host.Run( "frames 8", "down", "frames 165", "up", "frames 1", "down", "frames 26", "show" );
      Assert.Equal( GameScreen.Instance.InstancesEffect.Count, GameScreen.Instance.EffectCanvas.Children.Count );
      int score = int.Parse( shown.Split( "ScoreText: " )[ 1 ].Split( '\n' )[ 0 ].Replace( ",", "" ) );
      // 100 for the first bullet past x < -20, and the graze of the second one at param 16 or 18.
      Assert.Contains( score, new[] { 260, 280 } );
    }

    [Fact]
    public void EachShotsSoundPlaysInFullAndLeavesTheTree( )
    {
      Typed host = Typed.OnNewStore( );
      host.Run( "click StartButton", "frames 63" );
      Assert.Empty( GameScreen.Instance.LayoutRoot.Children.OfType<MediaElement>( ) );
      // The second shot comes at a random frame: its sound plays from the start as the first did.
      for ( int i = 0; i < 100 && !GameScreen.Instance.LayoutRoot.Children.OfType<MediaElement>( ).Any( ); i++ ) host.Run( "frames 1" );
      bool ended = false;
      GameScreen.Instance.LayoutRoot.Children.OfType<MediaElement>( ).Single( ).MediaEnded += delegate { ended = true; };
      host.Run( "frames 1" );
      Assert.True( ended );
      Assert.Empty( GameScreen.Instance.LayoutRoot.Children.OfType<MediaElement>( ) );
    }

    [Fact]
    public void MeterRisesWhileHeldAndFullMeterEndsTheGame( )
    {
      Typed host = Typed.OnNewStore( );
      host.Run( "click StartButton", "frames 60", "down", "frames 1" );
      Assert.Single( GameScreen.Instance.LayoutRoot.Children.OfType<MediaElement>( ) );
      Assert.Equal( 546.0, GameScreen.Instance.Indicator.GetValue( Canvas.LeftProperty ) );
      host.Run( "frames 9" );
      Assert.Equal( 528.0, GameScreen.Instance.Indicator.GetValue( Canvas.LeftProperty ) );
      string shown = host.Run( "frames 230", "show" );
      Assert.Contains( "GameOver01Image", shown );
      Assert.DoesNotContain( "GameOver02Image", shown );
    }

    [Fact]
    public void GrazeOnlyWhileMeterIsOneToTwentyNineAndOncePerBullet( )
    {
      Typed host = Typed.OnNewStore( );
      string shown = host.Run( "click StartButton", "frames 200", "down", "frames 30", "show" );
      Assert.Contains( "ScoreText: 210\n", shown );
      host = Typed.OnNewStore( );
      shown = host.Run( "click StartButton", "frames 190", "down", "frames 40", "show" );
      Assert.Contains( "ScoreText: 0\n", shown );
      Assert.Contains( "CharactersCanvas", shown );
    }

    [Fact]
    public void HitEndsTheGameAndGameOverLeadsBackToTitle( )
    {
      Typed host = Typed.OnNewStore( );
      string shown = host.Run( "click StartButton", "frames 279", "show" );
      Assert.Contains( "CharactersCanvas", shown );
      shown = host.Run( "frames 1", "show" );
      Assert.Contains( "GameOver02Image", shown );
      Assert.DoesNotContain( "GameOver01Image", shown );
      Assert.DoesNotContain( "HighScoreControl", shown );
      Assert.Contains( "TextBlockHighScore: 2,000", host.Run( "click BtnToTitle", "show" ) );
      Assert.Contains( "TextBlockHighScore", host.Run( "click StartButton", "frames 280", "down", "show" ) );
    }

    [Fact]
    public void NewBestIsShownKeptAndReadAtNextStart( )
    {
      Typed host = Typed.OnNewStore( );
      host.Run( "click StartButton" );
      // Below the best of 2,000, read with its thousands separator.
      GameScreen.Instance.score = 1999;
      string shown = host.Run( "frames 280", "show" );
      Assert.Contains( "ScoreText: 1,999\n", shown );
      Assert.DoesNotContain( "HighScoreControl", shown );
      host.Run( "click BtnToTitle", "click StartButton" );
      GameScreen.Instance.score = 2500;
      shown = host.Run( "frames 280", "show" );
      Assert.Contains( "ScoreText: 2,500\n", shown );
      Assert.Contains( "TextBlockScore: 2500\n", shown );
      Assert.Contains( "BtnSubmit: Submit\n", shown );
      Assert.Contains( "TextBlockHighScore: 2,500\n", host.Run( "click BtnToTitle", "show" ) );
      Assert.Contains( "TextBlockHighScore: 2,500\n", new Typed( ).Run( "show" ) );
    }

    [Fact]
    public void NewBestIsKeptInMemoryWhenStorageFails( )
    {
      using ( IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication( ) )
      {
        if ( store.FileExists( HighScore._fileName ) ) store.DeleteFile( HighScore._fileName );
        // A folder where the file should be makes every open of it fail.
        store.CreateDirectory( HighScore._fileName );
        try
        {
          Typed host = new Typed( );
          host.Run( "click StartButton" );
          GameScreen.Instance.score = 2500;
          host.Run( "frames 280", "click BtnToTitle" );
          Assert.Contains( "TextBlockHighScore: 2,500\n", new Typed( ).Run( "show" ) );
        }
        finally { store.DeleteDirectory( HighScore._fileName ); }
      }
    }

    [Fact]
    public void ErrorFromAnEventIsReportedToThePageAndTheAppGoesOn( )
    {
      StringWriter error = new StringWriter( );
      Console.SetError( error );
      Typed host = Typed.OnNewStore( );
      // A second request before the first completes is refused by the one WebClient.
      host.Run( "click HighScoreButton", "click HighScoreButton", "frames 1" );
      Assert.Contains( "throw new Error(\"Unhandled Error in Silverlight 2 Application ", error.ToString( ) );
      Assert.Contains( "StartButton", host.Run( "show" ) );
      host.Until( "MessageBox" );
    }
  }
}
