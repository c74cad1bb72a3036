/*
 * Contract for a component that holds lifepoints. It covers reading and writing Health, damage and
 * healing through replaceable ordered modifier lists, and events for damage, healing and
 * depletion. HealthProperty is the implementation shown.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DamageSystem.Args;

namespace DamageSystem.Base
{
    /// <summary>
    /// Signature for LifepointsDepleted; HealthProperty passes itself as sender.
    /// </summary>
    public delegate void LifepointsDepletedEventHandler(object sender, LifepointsDepletedEventArgs args);

    public interface IHealthProperty
    {
        ReadOnlyCollection<IDamageModifier> DamageModifiers { get; }
        ReadOnlyCollection<IRestoreHealthModifier> HealingModifiers { get; }
        int Health { get; set; }
        int MaxHealth { get; }
        void AddDamageModifier(IDamageModifier modifier);
        void AddHealingModifier(IRestoreHealthModifier modifier);
        void ApplyDamage(ApplyDamageEventArgs e);
        void ClearDamageModifiers();
        void ClearHealingModifiers();
        void Heal(RestoreHealthEventArgs e);
        void RemoveDamageModifier(IDamageModifier modifier);
        void RemoveHealingModifier(IRestoreHealthModifier modifier);
        void SetDamageModifiers(List<IDamageModifier> damageModifiers);
        void SetHealingModifiers(List<IRestoreHealthModifier> lifepointsModifiers);
        /// <summary>
        /// The damage and heal events reuse delegate types nested in HealthProperty, so every
        /// implementer depends on that class.
        /// </summary>
        event HealthProperty.ApplyDamageEventHandler Damaged;
        event HealthProperty.HealedEventHandler Healed;
        event LifepointsDepletedEventHandler LifepointsDepleted;
    }
}
