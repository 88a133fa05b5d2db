/*
 * Decides whether two collision shapes overlap, where each shape's world position is its own
 * offset plus its Owner's position. IsHit picks a test by the pair of shape types: circle with
 * circle, rectangle with rectangle, or circle with segment in either order. Any other pairing
 * counts as no hit. When a pair misses, IsHit follows each shape's next chain, so two shape lists
 * hit when some pair across them does.
 */
using System;
using System.Windows;

namespace GameHelper.Collisions
{
  public class CollisionHelper
  {
    public static bool IsHit( Collision a, Collision b )
    {
      bool value = false;
      // A missing shape or one switched off by IsToCheck never counts as a hit; the shapes chained
      // after a switched-off one are still tried.
      if ( a == null || b == null ) return false;
      if ( !a.IsToCheck || !b.IsToCheck ) value = false;
      else if ( a is CollisionCircle && b is CollisionCircle )
      {
        value = IsHitCircles( ( CollisionCircle )a, ( CollisionCircle )b );
      }
      else if ( a is CollisionRect && b is CollisionRect )
      {
        value = IsHitRect( ( CollisionRect )a, ( CollisionRect )b );
      }
      else if ( a is CollisionCircle && b is CollisionSegment )
      {
        value = IsHitSegmentCircle( a as CollisionCircle, b as CollisionSegment );
      }
      else if ( b is CollisionCircle && a is CollisionSegment )
      {
        value = IsHitSegmentCircle( b as CollisionCircle, a as CollisionSegment );
      }
      // b's chain is walked against a first; then a's remaining shapes are paired with b and its
      // whole chain through the recursion.
      if ( b.next != null && value == false ) value = IsHit( a, b.next );
      if ( value == false && a.next != null ) value = IsHit( a.next, b );

      return value;
    }

    public static bool IsHitCircles( CollisionCircle a, CollisionCircle b )
    {
      double length = a.radius + b.radius;
      double dx = ( a.position.X + a.Owner.position.X ) - ( b.position.X + b.Owner.position.X );
      double dy = ( a.position.Y + a.Owner.position.Y ) - ( b.position.Y + b.Owner.position.Y );
      // A quick reject for large positive offsets. For example, radii 10 and 5 give length 15, so
      // dx = 20 returns here without squaring; negative offsets fall through to the exact test
      // below.
      if ( dx > length || dy > length ) return false;
      // Touching circles count as a hit. For example, dx = 9 and dy = 12 give 81 + 144 = 225,
      // which is 15², so the result is true.
      if ( dx*dx + dy*dy <= length*length ) return true;
      return false;
    }

    public static bool IsHitRect( CollisionRect a, CollisionRect b )
    {
      double apx = a.Owner.position.X + a.position.X;
      double bpx = b.Owner.position.X + b.position.X;
      double apy = a.Owner.position.Y + a.position.Y;
      double bpy = b.Owner.position.Y + b.position.Y;
      // indexX and indexY shift the rectangle's left and top edges away from its anchor point.
      double aleft = apx + a.indexX;
      double aright = apx + a.indexX + a.width;
      double bleft = bpx + b.indexX;
      double bright = bpx + b.indexX + b.width;
      double atop = apy + a.indexY;
      double abottom = apy + a.indexY + a.height;
      double btop = bpy + b.indexY;
      double bbottom = bpy + b.indexY + b.height;

      // The comparisons are strict, so rectangles that only share an edge do not hit: aright = 10
      // and bleft = 10 fail aright > bleft.
      if ( aleft < bright && aright > bleft &&
                atop < bbottom && abottom > btop )
      {
        return true;
      }
      return false;
    }

    public static bool IsHitSegmentCircle( CollisionCircle cir, CollisionSegment seg )
    {
      double apx = cir.Owner.position.X + cir.position.X;
      double apy = cir.Owner.position.Y + cir.position.Y;
      double len;
      Point pst, ped;
      // The endpoints are used as returned; no Owner position is added to them.
      seg.GetEdgePoints( out pst, out ped );
      double wx = ped.X - pst.X;
      double wy = ped.Y - pst.Y;
      double bx = pst.X - apx;
      double by = pst.Y - apy;
      double d2 = wx * wx + wy * wy;
      // A zero-length segment is a single point, so the distance is taken to that point.
      if ( d2 == 0 )
        len = Math.Sqrt( bx * bx + by * by );
      else
      {
        double b = ( wx * bx + wy * by );
        // p is the circle centre's projection onto the segment, as a fraction of its length. For
        // example, pst (0,0), ped (10,0) and centre (4,3) give b = -40, d2 = 100 and p = 0.4.
        double p = -( b / d2 );
        // Clamping to [0,1] keeps the nearest point on the segment itself rather than on its
        // infinite line.
        if ( p < 0 ) p = 0;
        if ( p > 1 ) p = 1;
        double nx = p * wx + pst.X;
        double ny = p * wy + pst.Y;
        double rx = nx - apx;
        double ry = ny - apy;
        len = Math.Sqrt( rx * rx + ry * ry );
      }
      // seg.width widens the segment into a band. In the example, the nearest point is (4,0) and
      // len is 3, so a radius plus width of 3 or more is a hit.
      if ( len <= cir.radius + seg.width )
        return true;
      return false;
    }
  }
}
