using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using InabaUwa.Model.Characters;

namespace InabaUwa.Sprite.Characters
{
    public partial class Udongein : UserControl
    {

        private Udongein _model;

        /// <summary>
        /// Size is read after InitializeComponent to centre the sprite on the model position; the
        /// model keeps this control in usercontrol.
        /// </summary>
        public Udongein( Model.Characters.Udongein udongein )
        {
            InitializeComponent();
            this.drawPosY = -0.5 * Height;
            this.drawPosX = -0.5 * Width;
            udongein.usercontrol = this;
            udongein.Moved += new System.EventHandler( _model_moved );
            SetProperty( udongein );

        }


        void _model_moved( object sender, System.EventArgs args )
        {
            // Moved must carry the model as sender, or this cast throws.
            SetProperty( ( Model.Characters.Udongein ) sender );
        }

        private double drawPosY;
        private double drawPosX;

        private void SetProperty( Model.Characters.Udongein udongein )
        {
            this.SetValue( Canvas.LeftProperty, udongein.position.X + drawPosX );
            this.SetValue( Canvas.TopProperty, udongein.position.Y + drawPosY );
        }

    }
}
