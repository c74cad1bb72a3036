/*
 * Tracks a Unity component's lifepoints and sends every damage or heal request through ordered
 * modifier chains. ApplyDamage runs the damage chain, spawns an optional effect through the prefab
 * cache, raises Damaged with the net amount, lowers Health with a floor of zero, and raises
 * LifepointsDepleted once when Health reaches zero. Heal runs the restore chain, adds the result
 * and raises Healed. The Health setter and ApplyDamage share a flag that keeps the depletion event
 * from repeating until Health goes above zero again. Awake creates the modifier lists, so it must
 * run before any modifier, damage or heal call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DamageSystem.Args;
using PrefabCache;
using UnityEngine;

namespace DamageSystem.Base
{
    public class HealthProperty : MonoBehaviour, IHealthProperty
    {
        /// <summary>
        /// Starting and reported maximum lifepoints; Awake copies it into Health.
        /// </summary>
        [SerializeField] protected int CfgMaxLifepoints = 1;
        [SerializeField] protected ReusablePrefab CfgOnDamagedEffect;
        [SerializeField] protected ReusablePrefab CfgOnHealedEffect;
        [SerializeField] protected ReusablePrefab CfgOnLifepointsDepletedEffect;
        private int _currentLifepoints;
        private List<IDamageModifier> _damageModifiers;
        /// <summary>
        /// Set once depletion has been reported, and cleared by the Health setter whenever a
        /// positive value is written, so a heal re-arms the event.
        /// </summary>
        private bool _lifepointsDepletedEventSent;

        private List<IRestoreHealthModifier> _restoreLifepointsModifiers;

        public ReadOnlyCollection<IDamageModifier> DamageModifiers
        {
            // AsReadOnly wraps the live list, so later adds and removes show through the returned
            // view.
            get { return _damageModifiers.AsReadOnly(); }
        }

        public ReadOnlyCollection<IRestoreHealthModifier> HealingModifiers
        {
            get { return _restoreLifepointsModifiers.AsReadOnly(); }
        }

        public int Health
        {
            get { return _currentLifepoints; }
            set
            {
                // Any assignment, including one from Heal, clears the depletion flag once the
                // value is positive; writing zero or less here never raises LifepointsDepleted by
                // itself.
                _currentLifepoints = value;
                if (_currentLifepoints > 0)
                {
                    _lifepointsDepletedEventSent = false;
                }
            }
        }

        public int MaxHealth
        {
            get { return CfgMaxLifepoints; }
        }

        public event ApplyDamageEventHandler Damaged;
        public event HealedEventHandler Healed;
        public event LifepointsDepletedEventHandler LifepointsDepleted;

        public void AddDamageModifier(IDamageModifier modifier)
        {
            // Duplicates are allowed, and a modifier added twice runs twice in the chain.
            _damageModifiers.Add(modifier);
        }

        public void AddHealingModifier(IRestoreHealthModifier modifier)
        {
            _restoreLifepointsModifiers.Add(modifier);
        }

        public void ApplyDamage(ApplyDamageEventArgs e)
        {
            int newDamageAmount = CalculateDamage(e);

            // The effect and Damaged fire only for a positive net amount, so a hit that modifiers
            // reduce to zero produces neither.
            if (newDamageAmount > 0 && CfgOnDamagedEffect)
            {
                PrefabCache.PrefabCache.Instance.Instantiate(CfgOnDamagedEffect, transform.position);
            }

            // Damaged is raised before Health changes, so handlers that read Health still see the
            // value from before the hit.
            if (Damaged != null && newDamageAmount > 0)
            {
                Damaged(new ApplyDamageExtendedEventArgs(e, newDamageAmount));
            }

            // Clamps at zero: with Health 5 and net damage 8, 5 - 8 is negative, so Health becomes
            // 0 rather than -3.
            if (Health - newDamageAmount >= 0)
            {
                Health -= newDamageAmount;
            }
            else
            {
                Health = 0;
            }

            // Fires once per depletion: a second hit at Health 0 finds the flag already set and
            // raises nothing.
            if (Health <= 0 && !_lifepointsDepletedEventSent)
            {
                // The flag is set before handlers run, so a handler that deals more damage at zero
                // health does not enter this block again.
                _lifepointsDepletedEventSent = true;
                if (CfgOnLifepointsDepletedEffect)
                {
                    PrefabCache.PrefabCache.Instance.Instantiate(CfgOnLifepointsDepletedEffect, transform.position);
                }

                if (LifepointsDepleted != null)
                {
                    LifepointsDepleted(this, new LifepointsDepletedEventArgs());
                }
            }
        }

        public void ClearDamageModifiers()
        {
            _damageModifiers.Clear();
        }

        public void ClearHealingModifiers()
        {
            _restoreLifepointsModifiers.Clear();
        }

        public void Heal(RestoreHealthEventArgs e)
        {
            int newRestoredLifepointsAmount = CalculateRestoredLifepoints(e);
            // Unlike ApplyDamage, the effect and Healed fire for any net amount, zero included.
            Health += newRestoredLifepointsAmount;
            if (CfgOnHealedEffect)
            {
                PrefabCache.PrefabCache.Instance.Instantiate(CfgOnHealedEffect, transform.position);
            }

            if (Healed != null)
            {
                Healed(new RestoreLifepointsExtendedEventArgs(e, newRestoredLifepointsAmount));
            }
        }

        public void RemoveDamageModifier(IDamageModifier modifier)
        {
            // List.Remove drops only the first matching entry and does nothing if the modifier is
            // absent.
            _damageModifiers.Remove(modifier);
        }

        public void RemoveHealingModifier(IRestoreHealthModifier modifier)
        {
            _restoreLifepointsModifiers.Remove(modifier);
        }

        public void SetDamageModifiers(List<IDamageModifier> damageModifiers)
        {
            // Stores the caller's list itself, not a copy, so later changes to that list change
            // the chain; passing null makes the next damage call throw on Count.
            _damageModifiers = damageModifiers;
        }

        public void SetHealingModifiers(List<IRestoreHealthModifier> lifepointsModifiers)
        {
            _restoreLifepointsModifiers = lifepointsModifiers;
        }

        protected int CalculateDamage(ApplyDamageEventArgs e)
        {
            // Folds over the modifiers in list order, and each gets the previous result plus the
            // original args: 10 damage through a halving modifier and then a minus-2 modifier
            // gives 5, then 3.
            if (_damageModifiers.Count == 0)
            {
                return e.DamageAmount;
            }

            int modifiedDamage = e.DamageAmount;
            foreach (IDamageModifier modifier in _damageModifiers)
            {
                modifiedDamage = modifier.CalculateDamage(modifiedDamage, e);
            }
            return modifiedDamage;
        }

        protected int CalculateRestoredLifepoints(RestoreHealthEventArgs e)
        {
            // The same ordered fold as CalculateDamage, and an empty list returns the requested
            // amount unchanged.
            int modifiedRestoredLifepoints = e.RestoredLifepointsAmount;
            foreach (IRestoreHealthModifier modifier in _restoreLifepointsModifiers)
            {
                modifiedRestoredLifepoints = modifier.CalculateRestoredLifepoints(modifiedRestoredLifepoints, e);
            }
            return modifiedRestoredLifepoints;
        }

        private void Awake()
        {
            // Goes through the setter, which also clears the depletion flag when CfgMaxLifepoints
            // is positive.
            Health = CfgMaxLifepoints;
            _damageModifiers = new List<IDamageModifier>();
            _restoreLifepointsModifiers = new List<IRestoreHealthModifier>();
            _lifepointsDepletedEventSent = false;
        }

        /// <summary>
        /// Payload of Damaged: the request as sent, plus the damage left after modifiers.
        /// </summary>
        public class ApplyDamageExtendedEventArgs : EventArgs
        {
            public ApplyDamageExtendedEventArgs(ApplyDamageEventArgs damageEventArgs, int netDamageAmount)
            {
                NetDamageAmount = netDamageAmount;
                DamageEventArgs = damageEventArgs;
            }

            public ApplyDamageEventArgs DamageEventArgs { get; private set; }
            public int NetDamageAmount { get; private set; }
        }

        /// <summary>
        /// Payload of Healed, holding the original request and the net amount actually added.
        /// </summary>
        public class RestoreLifepointsExtendedEventArgs
        {
            [SerializeField] protected RestoreHealthEventArgs HealthEventArgs;

            public RestoreLifepointsExtendedEventArgs(RestoreHealthEventArgs healthEventArgs,
                int netLifepointsRestoredAmount)
            {
                HealthEventArgs = healthEventArgs;
                NetLifepointsRestoredAmount = netLifepointsRestoredAmount;
            }

            public int NetLifepointsRestoredAmount { get; private set; }
        }

        public delegate void ApplyDamageEventHandler(ApplyDamageExtendedEventArgs e);

        public delegate void HealedEventHandler(RestoreLifepointsExtendedEventArgs e);
    }
}
