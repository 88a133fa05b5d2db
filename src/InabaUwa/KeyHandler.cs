using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace InabaUwa
{
  /// <summary>
  /// Follows the given element's KeyDown and KeyUp and keeps which keys are held.
  /// </summary>
  public class KeyHandler
  {
    private List<Key> pressedKeys = new List<Key>( );

    public KeyHandler( FrameworkElement parent )
    {
      parent.KeyDown += delegate ( object sender, KeyEventArgs e ) { if ( !pressedKeys.Contains( e.Key ) ) pressedKeys.Add( e.Key ); };
      parent.KeyUp += delegate ( object sender, KeyEventArgs e ) { pressedKeys.Remove( e.Key ); };
    }
  }
}
