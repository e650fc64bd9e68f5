/*
 * Finds a named descendant depth-first, checking direct children before each child's subtree;
 * returns null when nothing matches.
 */
using UnityEngine;


public static class TransformExtension {

public static Transform FindChildByRecursive(this Transform aParent, string aName)
    {
        var result = aParent.Find(aName);
        if (result != null)
            return result;
        foreach(Transform child in aParent)
        {
            result = child.FindChildByRecursive(aName);
            if (result != null)
                return result;
        }
        return null;
    }

}
