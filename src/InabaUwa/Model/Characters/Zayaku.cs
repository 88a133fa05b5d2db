/*
 * Moves left by speed on every Update and raises Moved. Its collision rectangle is 10 by 16 with
 * index values -18 and -8.
 */
using GameHelper.Collisions;
using InabaUwa.Model;

namespace InabaUwa.Model.Characters
{
    public class Zayaku : BaseObject
    {
        public Zayaku()
        {
            CollisionRect rect = new CollisionRect( this );
            rect.indexX -= 18;
            rect.indexY -= 8;
            rect.width = 10;
            rect.height =16;
            this.collision = rect;
        }

        public bool IsGrazed;
        public void Update()
        {
            this.position.X -= this.speed;
            this.OnMoved( this );
        }

        public override void Remove()
        {
        }
    }
}
