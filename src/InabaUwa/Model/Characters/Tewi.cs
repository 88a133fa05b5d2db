/*
 * Tewi holds a 15 by 60 collision rectangle with index values -10 and -30. It plays the Uaa sound
 * through GameScreen when a click begins.
 */
using GameHelper.Collisions;

namespace InabaUwa.Model.Characters
{
    public class Tewi : BaseObject
    {
        public int param;
        public Tewi()
        {
            CollisionRect rect = new CollisionRect( this );
            rect.indexX -= 10;
            rect.indexY -= 30;
            rect.width = 15;
            rect.height = 60;
            this.collision = rect;
            param = 0;
        }

        /// <summary>
        /// param counts consecutive calls made while GameScreen reports a click, so the sound plays
        /// only on the first. Three clicked calls play it once and leave param at 3; an unclicked
        /// call resets it to 0.
        /// </summary>
        public void Update()
        {
            if ( GameScreen.Instance.Clicked )
            {
                if ( param == 0 )
                {
                    GameScreen.Instance.Play( GameScreen.SETYPE.Uaa );
                }
                param++;
            }
            else
            {
                param = 0;
            }

            this.OnMoved( this );
        }

        public override void Remove()
        {
        }
    }
}
