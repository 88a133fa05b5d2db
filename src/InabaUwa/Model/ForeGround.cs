/*
 * Foreground objects must implement Update. Foreground01's Update only raises Moved, and its
 * Remove does nothing.
 */
namespace InabaUwa.Model
{
    public abstract class ForeGround : BaseObject
    {
        public abstract void Update();
    }

    public class Foreground01 : ForeGround
    {
        private int substatus;
        public override void Update()
        {
            this.OnMoved( this );
        }

        public override void Remove()
        {
        }
    }
}
