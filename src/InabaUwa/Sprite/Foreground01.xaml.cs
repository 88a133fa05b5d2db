/*
 * View for a Foreground01 model, placed on its Canvas from the model's position when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using InabaUwa.Model;

namespace InabaUwa.Sprite
{
    public partial class Foreground01 : UserControl
    {
        public Foreground01( Model.Foreground01 model)
        {
            InitializeComponent();
            model.Moved += new System.EventHandler( _model_moved );
            // The full height but only half the width is subtracted, so the model position is the
            // bottom centre. For example, a 200 by 100 control at (320, 480) gets Left 220 and Top
            // 380.
            drawPosY = -Height;
            drawPosX = -0.5 * Width;
            SetProperty( model );
        }

        void _model_moved( object sender, System.EventArgs e )
        {
        }

        private double drawPosY;
        private double drawPosX;

        private void SetProperty( Model.Foreground01 model )
        {
            this.SetValue( Canvas.LeftProperty, model.position.X + drawPosX );
            this.SetValue( Canvas.TopProperty, model.position.Y + drawPosY );
        }
    }
}
