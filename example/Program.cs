/*
 * Demonstrates HealthProperty from the console. A player object gets a PlayerHealth component, and
 * console handlers are attached to its damage, heal and depletion events. The arguments are then
 * read as verb and amount pairs and applied in order, with the health printed after each.
 */
using System;
using DamageSystem.Args;
using DamageSystem.Base;
using PrefabCache;
using UnityEngine;

namespace DamageSystem.Example
{
    /// <summary>
    /// Does the engine's part: creates a configured HealthProperty, then applies the steps given
    /// as arguments, e.g. "damage 4 heal 2".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameObject player = new GameObject("Player");
            // The depletion handler prints the placed effect's position, which is expected to
            // equal this one.
            player.transform.position = new Vector3(1, 2, 3);
            HealthProperty health = player.AddComponent<PlayerHealth>();
            health.Damaged += delegate(HealthProperty.ApplyDamageExtendedEventArgs e)
            {
                Console.WriteLine("Damaged " + e.NetDamageAmount);
            };
            health.Healed += delegate(HealthProperty.RestoreLifepointsExtendedEventArgs e)
            {
                Console.WriteLine("Healed " + e.NetLifepointsRestoredAmount);
            };
            health.LifepointsDepleted += delegate(object sender, LifepointsDepletedEventArgs e)
            {
                // Find gets the copy that PrefabCache.Instantiate named after the Depleted prefab.
                // The sender is the component, whose name is its GameObject's, "Player".
                Console.WriteLine("Lifepoints depleted: " + ((HealthProperty)sender).name + ", effect placed at "
                    + GameObject.Find("Depleted(Clone)").transform.position);
            };

            for (int i = 0; i < args.Length; i += 2)
            {
                int amount;
                // A missing amount, a non-numeric amount or an unknown verb ends the run with exit
                // code 1. Pairs before it have already been applied, so "damage 4 heal" prints the
                // damage result before the usage line.
                if (i + 1 >= args.Length || !int.TryParse(args[i + 1], out amount)
                    || (args[i] != "damage" && args[i] != "heal"))
                {
                    Console.Error.WriteLine("usage: dotnet run --project example -- [damage N | heal N]...");
                    return 1;
                }

                if (args[i] == "damage")
                {
                    health.ApplyDamage(new ApplyDamageEventArgs(amount));
                }
                else
                {
                    health.Heal(new RestoreHealthEventArgs(amount));
                }
                // With "damage 4 heal 2" and no modifiers, this prints Health 6 and then Health 8,
                // each after its event's own line.
                Console.WriteLine("Health " + health.Health);
            }
            return 0;
        }

        /// <summary>
        /// Sets the serialized fields as a prefab's inspector would.
        /// </summary>
        private class PlayerHealth : HealthProperty
        {
            /// <summary>
            /// Runs inside AddComponent's new T(), before any Awake is invoked, so these settings
            /// are already in place when Awake runs.
            /// </summary>
            public PlayerHealth()
            {
                CfgMaxLifepoints = 10;
                CfgOnDamagedEffect = new GameObject("Damaged").AddComponent<ReusablePrefab>();
                CfgOnHealedEffect = new GameObject("Healed").AddComponent<ReusablePrefab>();
                CfgOnLifepointsDepletedEffect = new GameObject("Depleted").AddComponent<ReusablePrefab>();
            }
        }
    }
}
