/*
 * Drives Udongein through scripted fire patterns. Each firedata subclass supplies an array of wait
 * counts ended by -1, and firedata.Update steps through it one call at a time and reports when to
 * fire. Udongein.Update runs the current pattern and asks GameScreen to fire and show an effect on
 * each shot. When a pattern ends, it picks a new pattern and speed according to
 * GameScreen.Instance.substatus.
 */
using System;
using System.Windows;
using Point = System.Windows.Point;

namespace InabaUwa.Model.Characters
{
#region FireData

    /// <summary>
    /// Pattern cursor: index is the next array slot, substatus is the number of waits left, and End
    /// is set once the pattern is exhausted. Subclasses override Data.
    /// </summary>
    public class firedata
    {
        public int substatus;
        public int index;
        public bool End;

        public virtual int[] Data
        {
            get {return null;} 
        }

        public void Init()
        {
            index = 0;
            substatus = 0;
            End = false;
        }

        /// <summary>
        /// 発射フラグ
        /// </summary>
        public bool Update()
        {
            if ( substatus == 0 )
            {
                if ( index == Data.GetLength( 0 ) )
                {
                    End = true;
                    return false;
                }
                substatus = Data[ index ];
                if ( substatus < 0 )
                {
                    End = true;
                    return false;
                }
                index++;
                return true;
            }
            substatus--;
            return false;
        }
    }

    public class FireData01 : firedata
    {
        public override int[] Data
        {
            get { return data; }
        }

        private int[] data = new int[] { 30,
                                         -1 };

    }

    public class FireData02 : firedata
    {
        public override int[] Data
        {
            get { return data; }
        }

        private int[] data = new int[] { 30,
                                         30,
                                         -1 };

    }

    public class FireData03 : firedata
    {
        public override int[] Data
        {
            get { return data; }
        }
        private int[] data = new int[] { 30,
                                         15,35,
                                         -1 };

    }

    public class FireData04 : firedata
    {
        public override int[] Data
        {
            get { return data; }
        }
        private int[] data = new int[] { 30,15,15,30,
                                         -1 };

    }

    public class FireData05 : firedata
    {
        public override int[] Data
        {
            get { return data; }
        }

        private int[] data = new int[] { 30,5,5,40,5,5,
                                         -1 };
    }

    public class FireData06 : firedata
    {
        public override int[] Data
        {
            get { return data; }
        }
        private int[] data = new int[] { 20, 10, 10, 5, 5,
                                         -1 };
    }
#endregion  //FireData

    public class Udongein : BaseObject
    {
        private delegate double GetSpeed();

        private Random random = new Random();

        private firedata[] dataarray = new firedata[] { new FireData01(),
                                                        new FireData02(),
                                                        new FireData03(),
                                                        new FireData04(),
                                                        new FireData05(),
                                                        new FireData06()};

        /// <summary>
        /// Speeds 0 to 4 are fixed, from 3 to 5 in steps of 0.5. Speed 5 draws a fresh value in [3,
        /// 6.2) for each shot, because the delegate is called on every Fire.
        /// </summary>
        private GetSpeed[] speeds = new GetSpeed[]{new GetSpeed(Speed00),
                                                   new GetSpeed(Speed01),
                                                   new GetSpeed(Speed02),
                                                   new GetSpeed(Speed03),
                                                   new GetSpeed(Speed04),
                                                   new GetSpeed(Speed05)};

        private static double Speed00()
        {
            return 3d;
        }

        private static double Speed01()
        {
            return 3.5d;
        }

        private static double Speed02()
        {
            return 4d;
        }

        private static double Speed03()
        {
            return 4.5d;
        }

        private static double Speed04()
        {
            return 5d;
        }

        private static double Speed05()
        {
            return new Random().NextDouble()*3.2d + 3d;
        }

        private firedata data;
        private GetSpeed speedDelegate;

        public Udongein()
        {
        }
        /// <summary>
        /// End is checked before fired, and firedata never returns true together with End, so no
        /// shot is skipped. With no pattern active, this call only picks one; stepping starts on
        /// the next call.
        /// </summary>
        public void Update()
        {
            if ( data != null )
            {
                bool fired = data.Update();
                if ( data.End )
                {
                    data = null;
                }
                else
                    if ( fired )
                    {
                        GameScreen.Instance.Fire( this.position, speedDelegate() );
                        GameScreen.Instance.FireEffect( this.position );
                    }
            }
            else
            {
                // Below 600, only the first two patterns are chosen, at speed 3; below 1800, the
                // same two at speed 3.5. Below 3600, all six patterns are chosen at speed 4, and
                // beyond that any speed as well. For example, substatus 2000 picks any pattern at
                // speed 4.
                if ( GameScreen.Instance.substatus < 600 )
                {
                    data = dataarray[ random.Next( 2 ) ];
                    speedDelegate = speeds[ 0 ];
                }
                else if ( GameScreen.Instance.substatus < 1800 )
                {
                    data = dataarray[ random.Next( 2 ) ];
                    speedDelegate = speeds[ 1 ];
                }
                else if ( GameScreen.Instance.substatus < 3600 )
                {
                    data = dataarray[ random.Next( dataarray.GetLength( 0 ) ) ];
                    speedDelegate = speeds[ 2 ];
                }
                else
                {
                    data = dataarray[ random.Next( dataarray.GetLength( 0 ) ) ];
                    speedDelegate = speeds[ random.Next( speeds.GetLength( 0 ) ) ];

                }
                // Pattern objects are shared and finish with End true and index at the end, so
                // each must be reset before reuse.
                data.Init();

            }
            this.OnMoved( this );
        }

        public override void Remove()
        {
        }
    }
}
