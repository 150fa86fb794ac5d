/*
 * Pools instances per prefab in static, shared dictionaries. Spawn reuses a pooled instance
 * (repositioned and reactivated) or instantiates one and records its prefab. Despawn deactivates
 * and stacks instances it recorded.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SimplePool
{
    private static readonly Dictionary<GameObject, Stack<GameObject>> _free = new Dictionary<GameObject, Stack<GameObject>>();
    private static readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Stack<GameObject> free;
        if (!_free.TryGetValue(prefab, out free))
        {
            free = new Stack<GameObject>();
            _free[prefab] = free;
        }

        GameObject instance = null;
        // Entries that Unity reports as null because they were destroyed while pooled are popped
        // and skipped.
        while (instance == null && free.Count > 0)
        {
            instance = free.Pop();
        }

        if (instance == null)
        {
            instance = Object.Instantiate(prefab, position, rotation);
            // Only instances created here are recorded, so only they return to a stack on Despawn.
            _prefabOf[instance] = prefab;
        }
        else
        {
            instance.transform.position = position;
            instance.transform.rotation = rotation;
            instance.SetActive(true);
        }
        return instance;
    }

    public static void Despawn(GameObject instance)
    {
        GameObject prefab;
        if (_prefabOf.TryGetValue(instance, out prefab))
        {
            instance.SetActive(false);
            _free[prefab].Push(instance);
        }
        else
        {
            // An object Spawn never created is destroyed rather than pooled.
            Object.Destroy(instance);
        }
    }
}
