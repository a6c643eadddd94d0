using UnityEngine;

/// <summary>
/// Every member answers with a constant, so callers always see version 4 with pro features off and
/// batching on, whatever GameObject is passed.
/// </summary>
public class pbVersionBridge
{
    /**
     * Returns 2, 3, or 4 depending on the version of ProBuilder installed.
     */
    public static int GetMajorVersion()
    {
        return 4;
    }

    /**
     * Returns true if ProBuilder4 pro features are enabled.
     */
    public static bool IsPro()
    {
        return false;
    }

    public static bool StaticBatchingEnabled(GameObject go)
    {
        return true;
    }

    public static void SetActive(GameObject go, bool isActive)
    {
        go.SetActive(isActive);
    }
}

public static class GameObjectExtensions {
    public static void SetActive(this GameObject go, bool isActive) {
        go.SetActive(isActive);
    }
}
