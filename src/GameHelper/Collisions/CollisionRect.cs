/*
 * A rectangle collision shape holding indexX, indexY, width and height. Tewi and Zayaku move the
 * index values below zero and set a size.
 */
using System;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    public class CollisionRect : Collision
    {
        public double indexX;
        public double indexY;
        public double width;
        public double height;

        public CollisionRect( GameHelper.Model.Object owner )
            : base( owner )
        {

        }
    }
}
