/*
 * Carries the raw healing amount into Heal, where restore modifiers start from this value and may
 * change it.
 */
using System;

namespace DamageSystem.Args
{
    public class RestoreHealthEventArgs : EventArgs
    {
        public RestoreHealthEventArgs(int restoredLifepointsAmount)
        {
            RestoredLifepointsAmount = restoredLifepointsAmount;
        }

        public int RestoredLifepointsAmount { get; private set; }
    }
}
