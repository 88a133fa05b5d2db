using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using SilverlightHost;

[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

namespace InabaUwa.Tests
{
  /// <summary>The host started as a person starts it, fed typed commands; what it prints is returned.</summary>
  internal class Typed
  {
    private readonly Plugin plugin;
    private readonly StringWriter output = new StringWriter( );

    public Typed( string source = null )
    {
      Console.SetOut( output );
      plugin = new Plugin( source ?? "http://127.0.0.1:" + FreePort( ) + "/InabaUwa.xap" );
      // The game counts frames, not time: a test paces them at 1000 a second.
      Application.Current.Host.Settings.MaxFrameRate = 1000;
    }

    public static Typed OnNewStore( string source = null )
    {
      using ( IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication( ) )
        if ( store.FileExists( HighScore._fileName ) ) store.DeleteFile( HighScore._fileName );
      return new Typed( source );
    }

    public string Run( params string[] lines )
    {
      output.GetStringBuilder( ).Clear( );
      foreach ( string line in lines ) plugin.Do( line );
      return output.ToString( );
    }

    /// <summary>Runs frames until the host prints text, in a frame or in what `show` prints after it.</summary>
    public string Until( string text )
    {
      string shown = "";
      for ( int i = 0; i < 500 && !shown.Contains( text ); i++ ) shown = Run( "frames 5", "show" );
      return shown;
    }

    public static int FreePort( )
    {
      TcpListener listener = new TcpListener( IPAddress.Loopback, 0 );
      listener.Start( );
      int port = ( ( IPEndPoint )listener.LocalEndpoint ).Port;
      listener.Stop( );
      return port;
    }
  }
}
