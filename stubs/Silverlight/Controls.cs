// Stand-in for Silverlight 2's controls, shapes, media, animation and input types: no rendering,
// no art, no audio device; only the members that the project's code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
  public class UserControl : FrameworkElement
  {
    private UIElement content;

    public UIElement Content
    {
      get { return content; }
      set
      {
        Orphan( content );
        content = value;
        if ( value != null ) Adopt( value );
      }
    }

    internal override IEnumerable<UIElement> LogicalChildren { get { if ( content != null ) yield return content; } }
  }

  public class Panel : FrameworkElement
  {
    public Panel( ) { Children = new UIElementCollection( this ); }
    public UIElementCollection Children { get; }
    internal override IEnumerable<UIElement> LogicalChildren { get { return Children; } }
  }

  public class Canvas : Panel
  {
    public static readonly DependencyProperty LeftProperty = new DependencyProperty( typeof( double ) );
    public static readonly DependencyProperty TopProperty = new DependencyProperty( typeof( double ) );
  }

  public class Grid : Panel { }

  public class TextBlock : FrameworkElement
  {
    public string Text { get; set; } = "";
  }

  public class TextBox : FrameworkElement
  {
    public string Text { get; set; } = "";
  }

  public class Button : FrameworkElement
  {
    public object Content { get; set; }
    public bool IsEnabled { get; set; } = true;
    public event RoutedEventHandler Click;
    internal void RaiseClick( ) { Click?.Invoke( this, new RoutedEventArgs( ) ); }
  }

  /// <summary>No art is loaded: a blank placeholder.</summary>
  public class Image : FrameworkElement { }

  public class DataGrid : FrameworkElement
  {
    public IEnumerable ItemsSource { get; set; }
    public bool AutoGenerateColumns { get; set; }
    public bool IsReadOnly { get; set; }
  }

  /// <summary>No audio device: a played sound ends on the next frame.</summary>
  public class MediaElement : FrameworkElement
  {
    public double Volume { get; set; } = 0.5;
    public event RoutedEventHandler MediaEnded;
    public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;

    private Stream source;

    public void SetSource( Stream stream )
    {
      if ( stream == null ) throw new ArgumentNullException( nameof( stream ) );
      source = stream;
    }

    /// <summary>No audio device: playing reads the source from where it stands; a source with nothing left fails.</summary>
    public void Play( )
    {
      bool read = false;
      while ( source.Read( new byte[ 4096 ], 0, 4096 ) > 0 ) read = true;
      EventHandler ended = null;
      ended = delegate ( object sender, EventArgs e )
      {
        CompositionTarget.Rendering -= ended;
        if ( read ) MediaEnded?.Invoke( this, new RoutedEventArgs( ) );
        else MediaFailed?.Invoke( this, new ExceptionRoutedEventArgs( ) );
      };
      CompositionTarget.Rendering += ended;
    }
  }
}

namespace System.Windows.Shapes
{
  public class Ellipse : FrameworkElement { }
}

namespace System.Windows.Media
{
  public static class CompositionTarget
  {
    /// <summary>Raised once a frame by the host.</summary>
    public static event EventHandler Rendering;

    internal static void RaiseRendering( ) { Rendering?.Invoke( null, EventArgs.Empty ); }

    /// <summary>A new plug-in starts with no frame handlers of an earlier one.</summary>
    internal static void Reset( ) { Rendering = null; }
  }
}

namespace System.Windows.Media.Animation
{
  /// <summary>No animation runs: Begin does nothing.</summary>
  public class Storyboard : DependencyObject
  {
    public void Begin( ) { }
  }
}

namespace System.Windows.Input
{
  public enum Key { None }

  public class KeyEventArgs : RoutedEventArgs
  {
    public Key Key { get; set; }
  }

  public class MouseEventArgs : RoutedEventArgs { }
  public class MouseButtonEventArgs : MouseEventArgs { }

  public delegate void KeyEventHandler( object sender, KeyEventArgs e );
  public delegate void MouseEventHandler( object sender, MouseEventArgs e );
  public delegate void MouseButtonEventHandler( object sender, MouseButtonEventArgs e );
}
