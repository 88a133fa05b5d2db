/*
 * Keeps an Udongein view placed at its model's position. The constructor links the model to this
 * control and subscribes to Moved, and each Moved event moves the control. Half the control's size
 * is subtracted, so the model position marks the image's centre.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace InabaUwa.Sprite.Characters
{
  public partial class Udongein : UserControl
  {
    private Udongein _model;

    /// <summary>
    /// Measured from the model's position to the control's top-left corner.
    /// </summary>
    private double drawPosY;
    private double drawPosX;

    public Udongein( InabaUwa.Model.Characters.Udongein udongein )
    {
      InitializeComponent( );
      udongein.usercontrol = this;
      udongein.Moved += new System.EventHandler( _model_moved );
      drawPosY = -0.5 * Height;
      drawPosX = -0.5 * Width;

      SetProperty( udongein );
    }

    private void _model_moved( object sender, EventArgs args )
    {
      SetProperty( sender as InabaUwa.Model.Characters.Udongein );
    }

    private void SetProperty( InabaUwa.Model.Characters.Udongein udongein )
    {
      SetValue( Canvas.LeftProperty, udongein.position.X + drawPosX );
      SetValue( Canvas.TopProperty, udongein.position.Y + drawPosY );
    }
  }
}
