/*
 * Carries the raw damage amount into ApplyDamage, before any damage modifiers change it.
 */
using System;

namespace DamageSystem.Args
{
    public class ApplyDamageEventArgs : EventArgs
    {
        public ApplyDamageEventArgs(int damageAmount)
        {
            DamageAmount = damageAmount;
        }
        
        public int DamageAmount { get; private set; }
    }
}
