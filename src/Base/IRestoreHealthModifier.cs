/*
 * A healing chain step that maps the running restored amount, given the original request, to a new
 * one.
 */
using DamageSystem.Args;

namespace DamageSystem.Base
{
    public interface IRestoreHealthModifier
    {
        int CalculateRestoredLifepoints(int modifiedRestoredLifepoints, RestoreHealthEventArgs e);
    }
}
