/*
 * Counts Update calls and queues itself on GameScreen's InstancesEffect2Del once the count passes
 * 40. That happens first on the 42nd call, because the check runs before the increment.
 */
namespace InabaUwa.Model.Effect
{
    public class Effect : BaseObject
    {
        private int substatus;
        public void Update()
        {
            if ( substatus > 40 )
                Remove();
            substatus++;
        }

        public override void Remove()
        {
            GameScreen.Instance.InstancesEffect2Del.Add( this );
        }
    }
}
