/*
 * Checks for children by counting Transforms, and the count includes the object's own, so the
 * default threshold of 1 means one or more descendants.
 */
using UnityEngine;

public static class GameObjectExt
{
    public static bool HasChildren(this GameObject gameObject)
    {
        return gameObject.HasChildren(1);
    }

    public static bool HasChildren(this GameObject gameObject, int moreThan)
    {
      return gameObject.GetComponentsInChildren<Transform>().Length > moreThan;
    }
}
