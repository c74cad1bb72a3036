/*
 * An empty payload raised with LifepointsDepleted; the event itself is the whole message.
 */
using System;

namespace DamageSystem.Args
{
    public class LifepointsDepletedEventArgs : EventArgs
    {
        public LifepointsDepletedEventArgs()
        {
        }
    }
}
