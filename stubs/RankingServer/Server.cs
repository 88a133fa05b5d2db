// Stand-in for the game's ranking.cgi server: keeps the ranking in memory and answers every POST to
// PREFIX + ranking.cgi in the XML that GameHelper's Ranking reads, highest score first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace RankingServer
{
  public static class Server
  {
    public static void Main( string[] args )
    {
      string prefix = args.Length > 0 ? args[ 0 ] : "http://127.0.0.1:8080/";
      Start( prefix );
      Console.WriteLine( "ranking.cgi at " + prefix + "ranking.cgi; Ctrl+C ends" );
      Thread.Sleep( Timeout.Infinite );
    }

    /// <summary>Listens on prefix until the returned listener is stopped.</summary>
    public static HttpListener Start( string prefix )
    {
      HttpListener listener = new HttpListener( );
      listener.Prefixes.Add( prefix );
      listener.Start( );
      List<XElement> entries = new List<XElement>( );
      string path = new Uri( prefix ).AbsolutePath + "ranking.cgi";
      new Thread( ( ) =>
      {
        while ( true )
        {
          HttpListenerContext context;
          try { context = listener.GetContext( ); }
          catch ( Exception ) { return; }
          if ( context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == path ) Answer( context, entries );
          else { context.Response.StatusCode = 404; context.Response.Close( ); }
        }
      } ) { IsBackground = true }.Start( );
      return listener;
    }

    private static void Answer( HttpListenerContext context, List<XElement> entries )
    {
      var form = HttpUtility.ParseQueryString( new StreamReader( context.Request.InputStream ).ReadToEnd( ) );
      string result = "OK";
      if ( form[ "mode" ] == "regist" )
      {
        if ( uint.TryParse( form[ "score" ], NumberStyles.None, CultureInfo.InvariantCulture, out uint score ) )
          entries.Add( new XElement( "ranking",
            new XAttribute( "date", DateTime.Now.ToString( "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture ) ),
            new XAttribute( "name", form[ "name" ] ?? "" ),
            new XAttribute( "score", score ),
            new XAttribute( "host", context.Request.RemoteEndPoint.Address.ToString( ) ) ) );
        else result = "SCORE_NOT_NUMBER";
      }
      XElement answer = new XElement( "ranking_response", new XElement( "result", result ) );
      if ( result == "OK" ) answer.Add( entries.OrderByDescending( e => ( uint )e.Attribute( "score" ) ) );
      byte[] body = Encoding.UTF8.GetBytes( answer.ToString( ) );
      context.Response.ContentType = "text/xml; charset=utf-8";
      context.Response.OutputStream.Write( body );
      context.Response.Close( );
    }
  }
}
