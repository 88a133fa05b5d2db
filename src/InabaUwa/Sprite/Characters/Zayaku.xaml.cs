/*
 * View for a Zayaku model. It registers itself as the model's usercontrol, follows Moved, and sets
 * its Canvas Left and Top so it is centred on the model's position.
 */
using System.Windows;
using System.Windows.Controls;
using InabaUwa.Model.Characters;

namespace InabaUwa.Sprite.Characters
{
    public partial class Zayaku : UserControl
    {
        public Zayaku(Model.Characters.Zayaku zayaku)
        {
            InitializeComponent();
            zayaku.usercontrol = this;
            zayaku.Moved += new System.EventHandler( _model_moved );
            // Half the height and width are subtracted so the model position maps to the sprite's
            // centre. For example, a control 20 wide at X 100 gets Left 90.
            this.drawPosY = -0.5 * Height;
            this.drawPosX = -0.5 * Width;
            SetProperty( zayaku );
        }

        void _model_moved( object sender, System.EventArgs args )
        {
            SetProperty( ( Model.Characters.Zayaku ) sender );
        }

        private double drawPosY;
        private double drawPosX;

        private void SetProperty( Model.Characters.Zayaku zayaku )
        {
            this.SetValue( Canvas.LeftProperty, zayaku.position.X + drawPosX );
            this.SetValue( Canvas.TopProperty, zayaku.position.Y + drawPosY );
        }
    }
}
