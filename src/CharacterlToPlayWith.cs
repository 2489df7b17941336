/*
 * Activates the character whose index is saved under "SelectedCharacter", and enables the trail
 * only when that index is 0.
 */
using UnityEngine;

public class CharacterlToPlayWith : MonoBehaviour {

    public GameObject[] Characters;
    public GameObject trail;

    // Use this for initialization
    void Start() {
        if (PlayerPrefs.GetInt("SelectedCharacter", 0) == 0) {
            trail.SetActive(true);
        }

        Characters[PlayerPrefs.GetInt("SelectedCharacter", 0)].SetActive(true);
    }

}
