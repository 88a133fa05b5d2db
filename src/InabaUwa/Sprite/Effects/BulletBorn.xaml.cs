/*
 * Effect view that registers on its Effect model, places itself once centred on the model's
 * position using half its Width and Height, and starts Storyboard1. It is not hooked to Moved, so
 * it stays where it was created.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using InabaUwa.Model.Effect;

namespace InabaUwa.Sprite.Effects
{
    public partial class BulletBorn : UserControl
    {
        public BulletBorn(Effect model)
        {
            InitializeComponent();
            model.usercontrol = this;
            drawPosY = -0.5 *Height;
            drawPosX = -0.5 * Width;
            this.SetValue( Canvas.LeftProperty, model.position.X + drawPosX );
            this.SetValue( Canvas.TopProperty, model.position.Y + drawPosY );
            this.Storyboard1.Begin();
        }

        void UserControl_Loaded( object sender, RoutedEventArgs e )
        {
            this.Storyboard1.Begin();
        }

        private double drawPosY;
        private double drawPosX;

    }
}
