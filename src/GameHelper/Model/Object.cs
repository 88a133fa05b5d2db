/*
 * A base game object holding a position and one collision shape, which Tewi and Zayaku assign in
 * their constructors.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GameHelper.Collisions;

namespace GameHelper.Model
{
    /// <summary>
    /// ゲーム中のキャラクタを表現するクラス．
    /// </summary>
    public class Object
    {
        public Point position;
        public Collision collision;

        public Object()
        {
        }
    }
}
