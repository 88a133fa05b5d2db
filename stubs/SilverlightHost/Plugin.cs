// Stand-in for the Silverlight browser plug-in: creates the application with the address it was
// loaded from, raises Startup, then runs the typed commands (frames and the user's input) and raises
// Exit at the end of input. No window: `show` prints the shown page as text.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SilverlightHost
{
  public class Plugin
  {
    private readonly Application app;

    public Plugin( string source )
    {
      Directory.SetCurrentDirectory( Path.GetDirectoryName( typeof( InabaUwa.App ).Assembly.Location ) );
      CompositionTarget.Reset( );
      app = new InabaUwa.App( );
      app.Host.Source = new Uri( source );
      Application.Guard( app.RaiseStartup );
    }

    public static void Main( string[] args )
    {
      int at = Array.IndexOf( args, "--source" );
      Plugin plugin = new Plugin( at >= 0 ? args[ at + 1 ] : "http://127.0.0.1:8080/InabaUwa.xap" );
      string line;
      while ( ( line = Console.ReadLine( ) ) != null ) plugin.Do( line );
      Application.Guard( plugin.app.RaiseExit );
    }

    /// <summary>Runs one typed command.</summary>
    public void Do( string line )
    {
      string[] words = line.Trim( ).Split( ' ', 3 );
      string name = words.Length > 1 ? words[ 1 ] : "";
      switch ( words[ 0 ] )
      {
        case "frames":
          Frames( int.Parse( name ) );
          break;
        case "down":
        case "up":
          // Mouse button events go only to the root's Content, with no hit testing or bubbling;
          // Silverlight raises them on the element under the pointer and routes them up.
          Application.Guard( ( ) => ( ( UserControl )app.RootVisual ).Content.RaiseMouseLeftButton( words[ 0 ] == "down" ) );
          break;
        case "click":
          Button button = Shown<Button>( name );
          if ( button == null ) Console.WriteLine( "no button " + name + " is shown" );
          else if ( !button.IsEnabled ) Console.WriteLine( name + " is not enabled" );
          else Application.Guard( button.RaiseClick );
          break;
        case "type":
          TextBox box = Shown<TextBox>( name );
          if ( box == null ) Console.WriteLine( "no text box " + name + " is shown" );
          else box.Text = words.Length > 2 ? words[ 2 ] : "";
          break;
        case "show":
          foreach ( FrameworkElement e in Shown( app.RootVisual ).Where( e => !string.IsNullOrEmpty( e.Name ) ) )
          {
            Console.WriteLine( e.Name + ": " + ( e is TextBlock block ? block.Text : e is TextBox text ? text.Text : ( e as Button )?.Content ) );
            if ( e is DataGrid grid && grid.ItemsSource != null )
              foreach ( object row in grid.ItemsSource )
                Console.WriteLine( string.Join( "\t", row.GetType( ).GetProperties( ).Select( p => p.GetValue( row ) ) ) );
          }
          break;
        default:
          Console.WriteLine( "commands: frames N, down, up, click NAME, type NAME TEXT, show" );
          break;
      }
    }

    /// <summary>Frames paced at Host.Settings.MaxFrameRate; dispatcher work and finished requests run between them.</summary>
    private void Frames( int count )
    {
      Stopwatch clock = Stopwatch.StartNew( );
      for ( int i = 1; i <= count; i++ )
      {
        // Rendering fires only when a frames command asks for it; Silverlight raises it every
        // frame on its own.
        Application.Guard( CompositionTarget.RaiseRendering );
        Deployment.Current.Dispatcher.Run( );
        TimeSpan wait = TimeSpan.FromSeconds( ( double )i / app.Host.Settings.MaxFrameRate ) - clock.Elapsed;
        if ( wait > TimeSpan.Zero ) Thread.Sleep( wait );
      }
    }

    private static IEnumerable<FrameworkElement> Shown( UIElement element )
    {
      if ( element == null || element.Visibility != Visibility.Visible ) yield break;
      yield return ( FrameworkElement )element;
      foreach ( UIElement child in element.LogicalChildren )
        foreach ( FrameworkElement e in Shown( child ) ) yield return e;
    }

    private T Shown<T>( string name ) where T : FrameworkElement
    {
      return Shown( app.RootVisual ).OfType<T>( ).FirstOrDefault( e => e.Name == name );
    }
  }
}
