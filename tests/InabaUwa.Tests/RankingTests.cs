/*
 * Runs the game host through typed commands against a local HTTP listener on a free loopback port,
 * and checks how ranking posts and fetches are shown or reported. Each test starts either the
 * ranking server or the canned responder below, reaches the screen it needs through host commands,
 * then polls by running frames, because a reply is not shown by the command that sent the request.
 * Each using block stops its listener before the next test picks a port.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using GameHelper;
using Xunit;

namespace InabaUwa.Tests
{
  public class RankingTests
  {
    private static string Address( int port ) { return "http://127.0.0.1:" + port + "/"; }

    /// <summary>The test's own ranking.cgi: answers every request with body, or never when body is null.</summary>
    private static HttpListener Answering( int port, string body )
    {
      HttpListener listener = new HttpListener( );
      listener.Prefixes.Add( Address( port ) );
      listener.Start( );
      // A background thread, so a listener blocked in GetContext cannot keep the test process
      // alive.
      new Thread( ( ) =>
      {
        try
        {
          while ( true )
          {
            HttpListenerContext context = listener.GetContext( );
            // With a null body each request is accepted but never answered, so the client keeps
            // waiting; the null theory case relies on this to reach the canceled error.
            if ( body == null ) continue;
            context.Response.OutputStream.Write( Encoding.UTF8.GetBytes( body ) );
            context.Response.Close( );
          }
        }
        catch ( HttpListenerException ) { }
      } ) { IsBackground = true }.Start( );
      return listener;
    }

    /// <summary>
    /// The new store has no saved high score, so any score counts as a new best; the 280 frames are
    /// what the tests count on to reach game over.
    /// </summary>
    private static Typed OnGameOverWithNewBest( int port )
    {
      Typed host = Typed.OnNewStore( Address( port ) + "InabaUwa.xap" );
      host.Run( "click StartButton" );
      GameScreen.Instance.score = 2500;
      host.Run( "frames 280" );
      return host;
    }

    [Fact]
    public void PostingANewBestFillsTheRanking( )
    {
      int port = Typed.FreePort( );
      using ( HttpListener server = RankingServer.Server.Start( Address( port ) ) )
      {
        Typed host = OnGameOverWithNewBest( port );
        // An empty name is refused with a message, and posting a name does not show the grid at
        // once.
        Assert.Contains( "MessageBox: Input your name.\n", host.Run( "click BtnSubmit" ) );
        Assert.DoesNotContain( "DataGridRanking", host.Run( "type TextName Reisen", "click BtnSubmit", "show" ) );
        // While the post is pending, Submit is disabled.
        Assert.Contains( "is not enabled", host.Run( "click BtnSubmit" ) );
        string shown = host.Until( "DataGridRanking" );
        // Each row is rank, score with thousands separators and name, tab-separated, so 2500 shows
        // as 2,500.
        Assert.Contains( "DataGridRanking: \n1\t2,500\tReisen\nButtonClose: Close\n", shown );
        Assert.DoesNotContain( "BtnSubmit", shown );
        Assert.DoesNotContain( "HighScoreControl", host.Run( "click ButtonClose", "show" ) );
      }
    }

    [Fact]
    public void RefusedPostShowsItsCodeAndSubmitComesBackAndCancelHides( )
    {
      int port = Typed.FreePort( );
      using ( Answering( port, "<r><result>BUSY</result></r>" ) )
      {
        Typed host = OnGameOverWithNewBest( port );
        host.Run( "type TextName Reisen", "click BtnSubmit" );
        Assert.Contains( "MessageBox: BUSY\n", host.Until( "MessageBox" ) );
        // A refused post, unlike an accepted one, leaves Submit usable again.
        Assert.DoesNotContain( "is not enabled", host.Run( "click BtnSubmit" ) );
        Assert.DoesNotContain( "HighScoreControl", host.Run( "click BtnCancel", "show" ) );
        Assert.Contains( "MessageBox: canceled\n", host.Until( "MessageBox" ) );
      }
    }

    [Fact]
    public void TitleListsThePostedRankingInOrderOrTheError( )
    {
      int port = Typed.FreePort( );
      using ( HttpListener server = RankingServer.Server.Start( Address( port ) ) )
      {
        // The lower score is posted first, so the grid order checked below comes from score, not
        // from posting order.
        using ( HttpClient client = new HttpClient( ) )
          foreach ( string entry in new[] { "name=Tewi&score=300&mode=regist", "name=Udonge&score=1234567&mode=regist" } )
            client.PostAsync( Address( port ) + "ranking.cgi", new StringContent( entry, Encoding.UTF8, "application/x-www-form-urlencoded" ) ).Result.EnsureSuccessStatusCode( );
        Typed host = Typed.OnNewStore( Address( port ) + "InabaUwa.xap" );
        host.Run( "click HighScoreButton" );
        Assert.Contains( "DataGridRanking: \n1\t1,234,567\tUdonge\n2\t300\tTewi\nButtonClose", host.Until( "Udonge" ) );
        Assert.DoesNotContain( "DataGridRanking", host.Run( "click ButtonClose", "show" ) );
      }
      // The server is stopped here, so a fresh host's request fails and the exception type is
      // shown.
      Typed down = new Typed( Address( port ) + "InabaUwa.xap" );
      down.Run( "click HighScoreButton" );
      Assert.Contains( "MessageBox: System.Net.Http.HttpRequestException", down.Until( "MessageBox" ) );
    }

    [Theory]
    [InlineData( "<r><result>OK</result><ranking name='a' score='1234567' /><ranking name='b' score='5' /></r>", "1 a 1,234,567|2 b 5|" )]
    [InlineData( "<r><result>NG</result></r>", "error NG" )]
    [InlineData( "<r />", "error System.ArgumentOutOfRangeException" )]
    [InlineData( "<r><result>OK</result><ranking name='a' score='x' /></r>", "error System.FormatException" )]
    [InlineData( null, "error canceled" )]
    public void RankingRepliesAreReadOrReported( string reply, string expected )
    {
      int port = Typed.FreePort( );
      using ( Answering( port, reply ) )
      {
        Typed host = new Typed( Address( port ) + "InabaUwa.xap" );
        string got = null;
        Ranking ranking = new Ranking( );
        ranking.RankingError += ( sender, e ) => got = "error " + e.Error;
        ranking.RankingReceive += ( sender, e ) => got = string.Concat( e.data.ConvertAll( d => d.Rank + " " + d.Name + " " + d.Score + "|" ) );
        ranking.GetScore( );
        if ( reply == null ) ranking.Cancel( );
        // Up to 1000 runs of 5 frames; StartsWith lets an error carry text after the exception
        // name.
        for ( int i = 0; i < 1000 && got == null; i++ ) host.Run( "frames 5" );
        Assert.StartsWith( expected, got );
      }
    }
  }
}
