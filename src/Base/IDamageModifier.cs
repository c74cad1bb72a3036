/*
 * A damage chain step that maps the running amount, given the original request, to a new amount.
 */
using DamageSystem.Args;

namespace DamageSystem.Base
{
    public interface IDamageModifier
    {
        int CalculateDamage(int modifiedDamage, ApplyDamageEventArgs e);
    }
}
