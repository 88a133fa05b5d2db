// Stand-in for Silverlight 2's core runtime (System.Windows and the namespaces beside it): a plain
// element tree with no rendering, only the members that the project's code calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
  public struct Point
  {
    public Point( double x, double y ) { X = x; Y = y; }
    public double X { get; set; }
    public double Y { get; set; }
  }

  public enum Visibility { Visible, Collapsed }

  public class DependencyProperty
  {
    internal readonly Type PropertyType;
    internal DependencyProperty( Type propertyType ) { PropertyType = propertyType; }
  }

  public class DependencyObject
  {
    private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>( );
    public void SetValue( DependencyProperty dp, object value ) { values[ dp ] = value; }
    public object GetValue( DependencyProperty dp ) { return values.TryGetValue( dp, out object value ) ? value : null; }
  }

  public class RoutedEventArgs : EventArgs { }
  public class ExceptionRoutedEventArgs : RoutedEventArgs { }
  public delegate void RoutedEventHandler( object sender, RoutedEventArgs e );

  public class UIElement : DependencyObject
  {
    public Visibility Visibility { get; set; }
    public event MouseButtonEventHandler MouseLeftButtonDown;
    public event MouseButtonEventHandler MouseLeftButtonUp;
    public event MouseEventHandler MouseMove;
    public event KeyEventHandler KeyDown;
    public event KeyEventHandler KeyUp;

    internal void RaiseMouseLeftButton( bool down )
    {
      ( down ? MouseLeftButtonDown : MouseLeftButtonUp )?.Invoke( this, new MouseButtonEventArgs( ) );
    }

    /// <summary>The elements directly below this one in the tree.</summary>
    internal virtual IEnumerable<UIElement> LogicalChildren { get { yield break; } }
  }

  public class FrameworkElement : UIElement
  {
    public double Width { get; set; } = double.NaN;
    public double Height { get; set; } = double.NaN;
    public string Name { get; set; }
    public DependencyObject Parent { get; private set; }
    public Dictionary<string, object> Resources { get; } = new Dictionary<string, object>( );
    public event RoutedEventHandler Loaded;

    /// <summary>The x:Name scope that LoadComponent fills for the root of a XAML file.</summary>
    internal Dictionary<string, object> NameScope;

    public object FindName( string name )
    {
      return NameScope != null && NameScope.TryGetValue( name, out object found ) ? found : null;
    }

    /// <summary>Makes this element the parent of child, raising Loaded below it when this one is in the shown tree.</summary>
    internal void Adopt( UIElement child )
    {
      FrameworkElement element = ( FrameworkElement )child;
      element.Parent = this;
      FrameworkElement top = this;
      while ( top.Parent != null ) top = ( FrameworkElement )top.Parent;
      if ( Application.Current != null && top == Application.Current.RootVisual ) element.RaiseLoaded( );
    }

    internal static void Orphan( UIElement child )
    {
      if ( child != null ) ( ( FrameworkElement )child ).Parent = null;
    }

    internal void RaiseLoaded( )
    {
      Loaded?.Invoke( this, new RoutedEventArgs( ) );
      foreach ( UIElement child in new List<UIElement>( LogicalChildren ) ) ( ( FrameworkElement )child ).RaiseLoaded( );
    }
  }

  public class UIElementCollection : Collection<UIElement>
  {
    private readonly FrameworkElement owner;
    internal UIElementCollection( FrameworkElement owner ) { this.owner = owner; }

    protected override void InsertItem( int index, UIElement item )
    {
      base.InsertItem( index, item );
      owner.Adopt( item );
    }

    protected override void RemoveItem( int index )
    {
      FrameworkElement.Orphan( this[ index ] );
      base.RemoveItem( index );
    }
  }

  public class StartupEventArgs : EventArgs { }
  public delegate void StartupEventHandler( object sender, StartupEventArgs e );

  public class ApplicationUnhandledExceptionEventArgs : EventArgs
  {
    internal ApplicationUnhandledExceptionEventArgs( Exception exception ) { ExceptionObject = exception; }
    public Exception ExceptionObject { get; }
    public bool Handled { get; set; }
  }

  public class Application
  {
    private UIElement rootVisual;

    public Application( ) { Current = this; }

    public static Application Current { get; private set; }
    public SilverlightHost Host { get; } = new SilverlightHost( );
    public Dictionary<string, object> Resources { get; } = new Dictionary<string, object>( );
    public event StartupEventHandler Startup;
    public event EventHandler Exit;
    public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

    /// <summary>The shown tree; setting it raises Loaded on every element in it.</summary>
    public UIElement RootVisual
    {
      get { return rootVisual; }
      set { rootVisual = value; ( ( FrameworkElement )value ).RaiseLoaded( ); }
    }

    public static void LoadComponent( object component, Uri resourceLocator )
    {
      XamlLoader.Load( component, resourceLocator );
    }

    internal void RaiseStartup( ) { Startup?.Invoke( this, new StartupEventArgs( ) ); }
    internal void RaiseExit( ) { Exit?.Invoke( this, EventArgs.Empty ); }

    /// <summary>Runs app code for the runtime: what it throws goes to UnhandledException, and on when not handled.</summary>
    internal static void Guard( Action action )
    {
      try
      {
        action( );
      }
      catch ( Exception ex )
      {
        ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs( ex );
        Current?.UnhandledException?.Invoke( Current, args );
        if ( !args.Handled ) throw;
      }
    }
  }

  public class Deployment
  {
    public static Deployment Current { get; } = new Deployment( );
    public Dispatcher Dispatcher { get; } = new Dispatcher( );
  }

  public static class MessageBox
  {
    public static void Show( string messageBoxText )
    {
      Console.WriteLine( "MessageBox: " + messageBoxText );
    }
  }
}

namespace System.Windows.Interop
{
  public class SilverlightHost
  {
    public Settings Settings { get; } = new Settings( );
    /// <summary>The address the application was loaded from; the host sets it.</summary>
    public Uri Source { get; set; }
  }

  public class Settings
  {
    public int MaxFrameRate { get; set; } = 60;
  }
}

namespace System.Windows.Threading
{
  public class Dispatcher
  {
    private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>( );

    public void BeginInvoke( Action a ) { queue.Enqueue( a ); }

    /// <summary>Runs the queued work; the host calls it between frames.</summary>
    internal void Run( )
    {
      while ( queue.TryDequeue( out Action a ) ) Application.Guard( a );
    }
  }
}

namespace System.Windows.Browser
{
  public static class HtmlPage
  {
    public static HtmlWindow Window { get; } = new HtmlWindow( );
  }

  /// <summary>No script engine here: the script is written to standard error.</summary>
  public class HtmlWindow
  {
    public object Eval( string code )
    {
      Console.Error.WriteLine( code );
      return null;
    }
  }
}

namespace System.Windows.Ink
{
  /// <summary>Empty: only so that the files' using of this namespace resolves.</summary>
  public class Stroke { }
}
