/*
 * Sets this renderer's material from the saved level phase. On objects tagged "Trail" or "Player",
 * it switches to material 8 and shows Fire while Player.BombBall is set, then restores both one
 * second after the flag clears.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour {

    public Material[] material;
    private Renderer rend;

    int i;
    float j;
    public GameObject Fire;

	// Use this for initialization
	void Start () {
        rend = GetComponent<Renderer>();
        rend.enabled = true;
        int gettingPhase = PlayerPrefManager.GetLevelDone(); 
        // The saved phase is used directly as an index, so material needs at least phase + 1
        // entries.
        rend.sharedMaterial = material[gettingPhase];
    }
    void Update() {
        if(gameObject.tag == "Trail" || gameObject.tag == "Player") {
            if (Player.BombBall) {
                if (Fire) {
                    Fire.SetActive(true);
                }
                rend.sharedMaterial = material[8];

            } else {
                if (Fire && Fire.activeInHierarchy == true) {
                    Invoke("DelayDeactivate", 1f);
                }
            }
        }
    }
    void DelayDeactivate() {
        int gettingPhase = PlayerPrefManager.GetLevelDone();
        rend.sharedMaterial = material[gettingPhase];
        Fire.SetActive(false);
    }
}
