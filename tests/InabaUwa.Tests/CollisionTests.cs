/*
 * Checks CollisionHelper.IsHit on circles, rectangles and segments placed through an owner's
 * position, covering touching and separate shapes, argument order, shared edges, indexX offsets,
 * zero-length segments, chaining through next, switched-off shapes and null.
 */
using GameHelper.Collisions;
using Xunit;

namespace InabaUwa.Tests
{
  public class CollisionTests
  {
    /// <summary>
    /// T needs a constructor taking the owner object.
    /// </summary>
    private static T At<T>( double x, double y ) where T : Collision
    {
      GameHelper.Model.Object owner = new GameHelper.Model.Object( );
      owner.position = new System.Windows.Point( x, y );
      return ( T )System.Activator.CreateInstance( typeof( T ), owner );
    }

    private static CollisionCircle Circle( double x, double y, double radius )
    {
      CollisionCircle c = At<CollisionCircle>( x, y );
      c.radius = radius;
      return c;
    }

    private static CollisionRect Rect( double x, double y, double width, double height )
    {
      CollisionRect r = At<CollisionRect>( x, y );
      r.width = width;
      r.height = height;
      return r;
    }

    [Fact]
    public void CirclesHitWhenTouchingAndMissBeyond( )
    {
      // Radii 5 and 5 with centres 10 apart just touch, and the test expects a hit; (8,8) is about
      // 11.3 away.
      Assert.True( CollisionHelper.IsHit( Circle( 0, 0, 5 ), Circle( 10, 0, 5 ) ) );
      Assert.True( CollisionHelper.IsHit( Circle( 10, 0, 5 ), Circle( 0, 0, 5 ) ) );
      Assert.False( CollisionHelper.IsHit( Circle( 0, 0, 5 ), Circle( 8, 8, 5 ) ) );
    }

    [Fact]
    public void RectsOverlapButTouchingEdgesDoNot( )
    {
      Assert.True( CollisionHelper.IsHit( Rect( 0, 0, 10, 10 ), Rect( 9, 9, 10, 10 ) ) );
      // Placed 10 apart with width 10, these two only meet at an edge, which must miss.
      Assert.False( CollisionHelper.IsHit( Rect( 0, 0, 10, 10 ), Rect( 10, 0, 10, 10 ) ) );
      CollisionRect shifted = Rect( 20, 0, 10, 10 );
      // Expected to hit, so indexX of -15 must shift this rectangle back far enough to overlap the
      // one at the origin.
      shifted.indexX = -15;
      Assert.True( CollisionHelper.IsHit( Rect( 0, 0, 10, 10 ), shifted ) );
    }

    [Fact]
    public void CircleAgainstSegmentIncludingZeroLength( )
    {
      CollisionSegment seg = At<CollisionSegment>( 100, 50 );
      seg.length = 10;
      seg.width = 1;
      Assert.True( CollisionHelper.IsHit( Circle( 104, 53, 2 ), seg ) );
      Assert.True( CollisionHelper.IsHit( seg, Circle( 108, 50, 2 ) ) );
      Assert.False( CollisionHelper.IsHit( Circle( 109, 50, 2 ), seg ) );
      // At length 0 the segment still hits, and the expected boundary lies between centre
      // distances 3 and 4 from (100,50).
      seg.length = 0;
      Assert.True( CollisionHelper.IsHit( Circle( 103, 50, 2 ), seg ) );
      Assert.False( CollisionHelper.IsHit( Circle( 104, 50, 2 ), seg ) );
    }

    [Fact]
    public void ChainedShapeHitsAndSwitchedOffShapeNever( )
    {
      CollisionRect first = Rect( 0, 0, 10, 10 );
      // The hit comes from the circle chained through next, since the rectangle itself is far from
      // (103,100).
      first.next = Circle( 100, 100, 5 );
      Assert.True( CollisionHelper.IsHit( Circle( 103, 100, 1 ), first ) );
      Assert.True( CollisionHelper.IsHit( first, Circle( 103, 100, 1 ) ) );
      CollisionCircle off = Circle( 0, 0, 5 );
      off.IsToCheck = false;
      Assert.False( CollisionHelper.IsHit( off, Circle( 0, 0, 5 ) ) );
      Assert.False( CollisionHelper.IsHit( Circle( 0, 0, 5 ), null ) );
    }
  }
}
