/*
 * A static dictionary keeps one list of clones per prefab. Spawn drops destroyed entries, reuses
 * the first inactive clone or instantiates and records a new one, then places and activates it.
 * Recycle only deactivates, which is what makes a clone reusable. A clone taken from the list is
 * reused only by Spawn calls on the same prefab.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses inactive instances of a prefab before making new ones.
/// </summary>
public static class ObjectPool {
    static Dictionary<GameObject, List<GameObject>> _instances = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(this GameObject prefab) {
        // Without a position, the clone goes to wherever the prefab itself sits.
        return prefab.Spawn(prefab.transform.position);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position) {
        if (!_instances.ContainsKey(prefab)) {
            _instances[prefab] = new List<GameObject>();
        }
        List<GameObject> list = _instances[prefab];
        // Destroyed clones compare equal to null and are removed before the search.
        list.RemoveAll(o => o == null);
        GameObject obj = list.Find(o => !o.activeSelf);
        if (obj == null) {
            obj = Object.Instantiate(prefab);
            list.Add(obj);
        }
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }

    public static void Recycle(this GameObject obj) {
        obj.SetActive(false);
    }
}
