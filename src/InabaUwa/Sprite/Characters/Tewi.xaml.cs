/*
 * Draws a Tewi model and redraws it on each Moved event; the constructor links the model to this
 * control. The image is centred on the model's position by offsetting half the control's size.
 * Param 0 shows the normal image and any other value shows the alternate one. Storyboard1 starts
 * only on the step from 0 to non-zero, which lastparam tracks between calls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using InabaUwa.Model.Characters;

namespace InabaUwa.Sprite.Characters
{
  public partial class Tewi : UserControl
  {
    private double drawPosY;
    private double drawPosX;
    private int lastparam;

    public Tewi( InabaUwa.Model.Characters.Tewi tewi )
    {
      InitializeComponent( );
      tewi.usercontrol = this;
      tewi.Moved += new System.EventHandler( _model_moved );
      // These negative half-size offsets turn the model's centre point into the canvas top-left
      // corner.
      drawPosY = -0.5 * Height;
      drawPosX = -0.5 * Width;

      SetProperty( tewi );
    }

    private void _model_moved( object sender, EventArgs args )
    {
      SetProperty( sender as InabaUwa.Model.Characters.Tewi );
    }

    private void SetProperty( InabaUwa.Model.Characters.Tewi tewi )
    {
      if ( tewi.param == 0 )
      {//通常時
        NormalImage.Visibility = Visibility.Visible;
        UaaImage.Visibility = Visibility.Collapsed;
      }
      else
      {//通常時以外
        // lastparam starts at 0, so a first draw with non-zero param also starts the storyboard.
        if ( lastparam == 0 ) Storyboard1.Begin( );
        NormalImage.Visibility = Visibility.Collapsed;
        UaaImage.Visibility = Visibility.Visible;
      }
      lastparam = tewi.param;
      SetValue( Canvas.LeftProperty, tewi.position.X + drawPosX );
      SetValue( Canvas.TopProperty, tewi.position.Y + drawPosY );
    }
  }
}
