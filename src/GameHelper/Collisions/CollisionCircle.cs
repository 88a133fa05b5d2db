/*
 * A circle collision shape that adds only a radius to the base fields; the radius starts at zero.
 */
using System;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    public class CollisionCircle : Collision
    {
        public double radius;

        public CollisionCircle( GameHelper.Model.Object owner )
            : base( owner )
		{
		}
    }

}
