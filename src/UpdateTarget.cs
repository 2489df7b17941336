using UnityEngine;

public class UpdateTarget : MonoBehaviour {

    // While false, FallingObjectsManager skips its spawns.
    public static bool canSpawn = true;
}
