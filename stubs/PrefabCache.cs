// Small working replacement for PrefabCache, outside code that can't be had here: places a new
// copy of a prefab at a position, with only the members that DamageSystem, its example and its
// tests call.
using UnityEngine;

namespace PrefabCache
{
    public class ReusablePrefab : MonoBehaviour
    {
    }

    public class PrefabCache
    {
        private static readonly PrefabCache _instance = new PrefabCache();

        public static PrefabCache Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Places a new instance on a new GameObject at the position, named after the prefab with
        /// "(Clone)" as Unity names copies.
        /// </summary>
        public ReusablePrefab Instantiate(ReusablePrefab prefab, Vector3 position)
        {
            GameObject copy = new GameObject(prefab.name + "(Clone)");
            copy.transform.position = position;
            return copy.AddComponent<ReusablePrefab>();
        }
    }
}
