/*
 * Shows one page at a time as its Content. It starts on Title when no content was set in XAML, and
 * Navigate replaces the current page outright.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace InabaUwa
{
  public partial class PageSwitcher : UserControl
  {
    public PageSwitcher( )
    {
      InitializeComponent( );
      if ( Content == null )
      {
        Content = new Title( );
      }
    }

    public void Navigate( UserControl next )
    {
      Content = next;
    }
  }
}
