using UnityEngine;

public class PlayerPrefManager : MonoBehaviour {

    // The level the player has done, 0 when none is saved.
    public static int GetLevelDone() {
        return PlayerPrefs.GetInt("LevelDone", 0);
    }
}
