/*
 * A segment collision shape with a length, a width and an angle. GetEdgePoints derives its two end
 * points from the owner's position.
 */
using System;
using GameHelper.Model;
using System.Windows;

namespace GameHelper.Collisions
{
    public class CollisionSegment : Collision
    {
        public double length;
        public double width;
        public double angle;

        public CollisionSegment( GameHelper.Model.Object owner )
            : base( owner )
		{
		}

        /// <summary>
        /// The ends lie half the length either side of Owner.position along angle, taken in radians
        /// as Math.Cos expects. For example, length 10 and angle 0 at (50, 20) give start (55, 20)
        /// and end (45, 20). It reads the owner's position, not the inherited position field.
        /// </summary>
        public void GetEdgePoints(out Point start, out Point end)
        {
            start = new Point();
            end = new Point();

            double cosine = Math.Cos( angle );
            double sine = Math.Sin( angle );

            double side = length / 2;

            start.X = Owner.position.X + cosine * side;
            start.Y = Owner.position.Y + sine * side;

            end.X = Owner.position.X - cosine * side;
            end.Y = Owner.position.Y - sine * side;
        }
    }
}
