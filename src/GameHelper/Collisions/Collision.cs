/*
 * Common base for collision shapes. Each one links back to its owning object and carries a
 * position. It also has a next link, which starts null, and an IsToCheck flag, which starts true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GameHelper.Model;

namespace GameHelper.Collisions
{
    public abstract class Collision
    {
        public bool IsToCheck;
        public Point position;
        public Collision next;

        public GameHelper.Model.Object Owner;
        public Collision( GameHelper.Model.Object obj )
        {
            this.Owner = obj;
            this.next = null;
            IsToCheck = true;
        }
    }
}
