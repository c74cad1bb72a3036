/*
 * Checks HealthProperty through a TestHealth component with 10 max lifepoints. The checks cover
 * damage and healing amounts as they pass through modifier chains, event payloads, the clamp at
 * zero, when depletion is raised, and where effects are placed. Each test builds its component
 * with Create and finds its effect copies by a name prefix.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DamageSystem.Args;
using DamageSystem.Base;
using PrefabCache;
using UnityEngine;
using Xunit;

namespace DamageSystem.Tests
{
    /// <summary>
    /// One class, as the stand-in's list of GameObjects is shared; each test names its own effects.
    /// </summary>
    public class HealthPropertyTests
    {
        private static readonly Vector3 Position = new Vector3(1, 2, 3);

        [Fact]
        public void StartSetsHealthToMaxLifepoints()
        {
            // Create calls AddComponent, which has already invoked Awake, so health is expected at
            // its maximum without any further call.
            HealthProperty health = Create("Start");

            Assert.Equal(10, health.Health);
            Assert.Equal(10, health.MaxHealth);
        }

        [Fact]
        public void TakeDamageRunsModifiersInOrderRaisesDamagedFirstAndClampsAtZero()
        {
            HealthProperty health = Create("Take");
            List<int> netAmounts = new List<int>();
            List<int> healthSeen = new List<int>();
            health.Damaged += delegate(HealthProperty.ApplyDamageExtendedEventArgs e)
            {
                netAmounts.Add(e.NetDamageAmount);
                healthSeen.Add(health.Health);
            };

            // Zero and negative damage are expected to raise no Damaged event and place no effect,
            // yet -2 still changes health: 10 - (-2) = 12.
            health.ApplyDamage(new ApplyDamageEventArgs(0));
            health.ApplyDamage(new ApplyDamageEventArgs(-2));
            Assert.Empty(netAmounts);
            Assert.Null(GameObject.Find("TakeDamaged(Clone)"));
            Assert.Equal(12, health.Health);

            // Modifiers run in the order they were added, each taking the previous result: 10 / 2
            // = 5, then 5 + 2 = 7, so health goes from 12 to 5.
            health.AddDamageModifier(new Modifier(delegate(int value) { return value / 2; }));
            health.AddDamageModifier(new Modifier(delegate(int value) { return value + 2; }));
            health.ApplyDamage(new ApplyDamageEventArgs(10));
            Assert.Equal(5, health.Health);
            AssertPlaced("TakeDamaged");

            health.ClearDamageModifiers();
            health.Health = 3;
            // Net damage 5 exceeds the 3 lifepoints, and health is expected to stop at 0 rather
            // than -2.
            health.ApplyDamage(new ApplyDamageEventArgs(5));
            Assert.Equal(0, health.Health);
            Assert.Equal(new List<int> { 7, 5 }, netAmounts);
            // The handler sees 12 and 3, the health before each hit, so Damaged is raised before
            // health is reduced.
            Assert.Equal(new List<int> { 12, 3 }, healthSeen);
        }

        [Fact]
        public void HealRunsModifiersInOrderWithNoCapAndRaisesHealedEveryCall()
        {
            HealthProperty health = Create("Heal");
            List<int> netAmounts = new List<int>();
            health.Healed += delegate(HealthProperty.RestoreLifepointsExtendedEventArgs e)
            {
                netAmounts.Add(e.NetLifepointsRestoredAmount);
            };

            health.Health = 9;
            // Healing is not capped at MaxHealth: 9 + 5 = 14.
            health.Heal(new RestoreHealthEventArgs(5));
            Assert.Equal(14, health.Health);
            AssertPlaced("HealHealed");

            health.AddHealingModifier(new Modifier(delegate(int value) { return value * 2; }));
            health.AddHealingModifier(new Modifier(delegate(int value) { return value - 1; }));
            health.Heal(new RestoreHealthEventArgs(5));
            // With ×2 then −1, 5 becomes 9 (14 + 9 = 23), and 0 becomes −1 (23 − 1 = 22). Healed
            // is still raised for the zero call.
            health.Heal(new RestoreHealthEventArgs(0));
            Assert.Equal(22, health.Health);
            Assert.Equal(new List<int> { 5, 9, -1 }, netAmounts);
        }

        [Fact]
        public void DepletionIsRaisedOnceUntilHealthRisesAgain()
        {
            HealthProperty health = Create("Deplete");
            List<object> senders = new List<object>();
            health.LifepointsDepleted += delegate(object sender, LifepointsDepletedEventArgs args)
            {
                senders.Add(sender);
            };

            health.ApplyDamage(new ApplyDamageEventArgs(10));
            // Health is already 0, so this second hit is expected to raise no second depletion.
            health.ApplyDamage(new ApplyDamageEventArgs(1));
            Assert.Equal(new List<object> { health }, senders);
            AssertPlaced("DepleteDepleted");

            // Setting Health directly is expected to re-arm depletion. That makes three events in
            // all: the first at 10 damage, one after this set, and one after the heal of 3 that
            // the damage of 3 uses up.
            health.Health = 5;
            health.ApplyDamage(new ApplyDamageEventArgs(5));
            health.Heal(new RestoreHealthEventArgs(3));
            health.ApplyDamage(new ApplyDamageEventArgs(3));
            Assert.Equal(3, senders.Count);
        }

        [Fact]
        public void ModifierChainsChangeWhatRunsAndShowTheLiveList()
        {
            HealthProperty health = Create("Chains");
            // Both collections are taken once and read again after each change, so they must
            // reflect the live lists rather than copies.
            ReadOnlyCollection<IDamageModifier> damageModifiers = health.DamageModifiers;
            ReadOnlyCollection<IRestoreHealthModifier> healingModifiers = health.HealingModifiers;
            Modifier halve = new Modifier(delegate(int value) { return value / 2; });
            Modifier none = new Modifier(delegate(int value) { return 0; });

            health.AddDamageModifier(halve);
            health.AddHealingModifier(halve);
            Assert.Same(halve, Assert.Single(damageModifiers));
            Assert.Same(halve, Assert.Single(healingModifiers));
            health.ApplyDamage(new ApplyDamageEventArgs(4));
            health.Heal(new RestoreHealthEventArgs(8));
            // Halving gives damage 2 (10 - 2 = 8) and healing 4 (8 + 4 = 12).
            Assert.Equal(12, health.Health);

            health.RemoveDamageModifier(halve);
            health.RemoveHealingModifier(halve);
            Assert.Empty(damageModifiers);
            Assert.Empty(healingModifiers);
            health.ApplyDamage(new ApplyDamageEventArgs(4));
            health.Heal(new RestoreHealthEventArgs(1));
            // Without modifiers, 12 - 4 = 8 and 8 + 1 = 9.
            Assert.Equal(9, health.Health);

            health.SetDamageModifiers(new List<IDamageModifier> { none });
            health.SetHealingModifiers(new List<IRestoreHealthModifier> { none });
            health.ApplyDamage(new ApplyDamageEventArgs(4));
            health.Heal(new RestoreHealthEventArgs(4));
            // Set replaces each chain with a single modifier that returns 0, so neither call
            // changes health.
            Assert.Equal(9, health.Health);

            health.ClearDamageModifiers();
            health.ClearHealingModifiers();
            health.ApplyDamage(new ApplyDamageEventArgs(4));
            health.Heal(new RestoreHealthEventArgs(1));
            // After clearing, amounts pass through unchanged: 9 - 4 + 1 = 6.
            Assert.Equal(6, health.Health);
        }

        private static HealthProperty Create(string name)
        {
            // Must be set before AddComponent, because the TestHealth constructor reads it to name
            // the effect prefabs.
            TestHealth.EffectPrefix = name;
            GameObject owner = new GameObject(name);
            owner.transform.position = Position;
            return owner.AddComponent<TestHealth>();
        }

        private static void AssertPlaced(string effectName)
        {
            // Find returns the first GameObject with the name, so each test's unique prefix keeps
            // it from matching an earlier test's copy.
            Assert.Equal(Position, GameObject.Find(effectName + "(Clone)").transform.position);
        }

        private static ReusablePrefab Prefab(string name)
        {
            return new GameObject(name).AddComponent<ReusablePrefab>();
        }

        /// <summary>
        /// Sets the serialized fields as a prefab's inspector would.
        /// </summary>
        private class TestHealth : HealthProperty
        {
            public static string EffectPrefix;

            public TestHealth()
            {
                CfgMaxLifepoints = 10;
                CfgOnDamagedEffect = Prefab(EffectPrefix + "Damaged");
                CfgOnHealedEffect = Prefab(EffectPrefix + "Healed");
                CfgOnLifepointsDepletedEffect = Prefab(EffectPrefix + "Depleted");
            }
        }

        /// <summary>
        /// A single instance can sit in both chains, so one reference can be checked and removed
        /// from either list.
        /// </summary>
        private class Modifier : IDamageModifier, IRestoreHealthModifier
        {
            private readonly Func<int, int> _change;

            public Modifier(Func<int, int> change)
            {
                _change = change;
            }

            public int CalculateDamage(int modifiedDamage, ApplyDamageEventArgs e)
            {
                return _change(modifiedDamage);
            }

            public int CalculateRestoredLifepoints(int modifiedRestoredLifepoints, RestoreHealthEventArgs e)
            {
                return _change(modifiedRestoredLifepoints);
            }
        }
    }
}
