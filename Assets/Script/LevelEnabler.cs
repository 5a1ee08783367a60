/*
 * Holds only the static SharedDone flag, which is false until other code sets it.
 */
using UnityEngine;

public class LevelEnabler : MonoBehaviour
{
    public static bool SharedDone = false;
}
