/*
 * Extends the GameHelper object with motion fields and a linked UserControl. Subclasses call
 * OnMoved after updating so views hooked to Moved can reposition; with no handler attached, the
 * call does nothing.
 */
using System;
using GameHelper.Model;
using System.Windows;
using GameHelper.Collisions;

namespace InabaUwa.Model
{
    public abstract class BaseObject : GameHelper.Model.Object
    {
        public EventHandler Moved;
        public Point velocity;
        public double speed; //速度
        public double radian; //移動方向
        public System.Windows.Controls.UserControl usercontrol;

        public abstract void Remove();

        //移動があったことを通知する．
        protected void OnMoved( object sender )
        {
            if ( Moved != null )
            {
                Moved( sender, new EventArgs() );
            }
        }
    }
}
