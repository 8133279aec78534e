using UnityEngine;
using System.Collections.Generic;

public static class ColliderListExtension {
    /// <summary>
    /// True when nothing blocks: no collider is in the list.
    /// </summary>
    public static bool CheckCount(this List<Collider2D> colliders) {
        return colliders.Count == 0;
    }
}
