/*
 * Periodically spawns a random platform prefab at this object's position under parentObj, starting
 * after StartWait and repeating every SpawnWait seconds until stop is set. Spawning is skipped
 * while UpdateTarget.canSpawn is false. The saved level phase limits which prefabs can be picked,
 * so later phases add the last entries of platforms to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingObjectsManager : MonoBehaviour {

    public GameObject parentObj;
    public GameObject[] platforms;
    public float StartWait;
    public float SpawnWait;
    public Vector3 SpawnValues;
    public bool stop;

    int RandBalls;
    float i;
    int rand;

    Rigidbody rb;

    // Use this for initialization
    void Start() {
        StartCoroutine(WaitSpawner());
        i = 0;
    }
    void Update() {
        // Overwritten every frame, so the spacing between spawns is 0.6 seconds whatever the
        // inspector sets.
        SpawnWait = 0.6f;
        // Accumulates seconds since Start.
        i += Time.deltaTime;
    }

    IEnumerator WaitSpawner() {
        // The first spawn attempt comes StartWait seconds after Start.
        yield return new WaitForSeconds(StartWait);

        // stop is checked once per pass, so setting it ends spawning after the current wait.
        while (!stop) {
            // When canSpawn is false, the loop still waits SpawnWait before checking again.
            if (UpdateTarget.canSpawn) {
                int gettingPhase = PlayerPrefManager.GetLevelDone();
                // Logs the phase on every spawn attempt.
                Debug.Log(gettingPhase);

                // Random.Range with ints excludes the upper bound; with nine prefabs, phase 0
                // picks 0-3, phase 1 picks 0-5, phase 2 picks 0-6, phase 3 picks 0-7, and later
                // phases pick 0-8.
                if (gettingPhase == 0) {
                    rand = Random.Range(0, platforms.Length - 5);
                } else if (gettingPhase == 1) {
                    rand = Random.Range(0, platforms.Length - 3);
                } else if (gettingPhase == 2) {
                    rand = Random.Range(0, platforms.Length - 2);
                } else if (gettingPhase == 3) {
                    rand = Random.Range(0, platforms.Length - 1);
                } else {
                    rand = Random.Range(0, platforms.Length);
                }

                // Each index gets a fixed Y rotation; indices 4 to 7 reuse the angles of 0 to 3,
                // and any higher index is unrotated.
                if (rand == 0) {
                   GameObject PLATFORM00 =  Instantiate(platforms[rand], transform.position, Quaternion.Euler(0, 44, 0));
                    // Parenting happens before scaling, so the scale below is relative to
                    // parentObj, and the platform moves with it.
                    PLATFORM00.transform.parent = parentObj.transform;
                    // The same flattened scale is applied in every branch.
                    PLATFORM00.transform.localScale = new Vector3(0.3051436f, 0.00002f, 0.3051436f);

                } else if (rand == 1) {
                    GameObject PLATFORM01 = Instantiate(platforms[rand], transform.position, Quaternion.Euler(0, -7, 0));
                    PLATFORM01.transform.parent = parentObj.transform;
                    PLATFORM01.transform.localScale = new Vector3(0.3051436f, 0.00002f, 0.3051436f);

                } else if (rand == 2) {
                   GameObject PLATFORM02 =  Instantiate(platforms[rand], transform.position, Quaternion.Euler(0, 108, 0));
                    PLATFORM02.transform.parent = parentObj.transform;
                    PLATFORM02.transform.localScale = new Vector3(0.3051436f, 0.00002f, 0.3051436f);

                } else if (rand == 3) {
                   GameObject PLATFORM03 = Instantiate(platforms[rand], transform.position, Quaternion.Euler(0, 151, 0));
                    PLATFORM03.transform.parent = parentObj.transform;
                    PLATFORM03.transform.localScale = new Vector3(0.3051436f, 0.00002f, 0.3051436f);

                } else if (rand == 4) {
                   GameObject PLATFORM04 = Instantiate(platforms[rand], transform.position, Quaternion.Euler(0, 44, 0));
                    PLATFORM04.transform.parent = parentObj.transform;
                    PLATFORM04.transform.localScale = new Vector3(0.3051436f, 0.00002f, 0.3051436f);

                } else if (rand == 5) {
                   GameObject PLATFORM05 = Instantiate(platforms[rand], transform.position, Quaternion.Euler(0, -7, 0));
                    PLATFORM05.transform.parent = parentObj.transform;
                    PLATFORM05.transform.localScale = new Vector3(0.3051436f, 0.00002f, 0.3051436f);

                } else if (rand == 6) {
                   GameObject PLATFORM06 = Instantiate(platforms[rand], transform.position, Quaternion.Euler(0, 108, 0));
                    PLATFORM06.transform.parent = parentObj.transform;
                    PLATFORM06.transform.localScale = new Vector3(0.3051436f, 0.00002f, 0.3051436f);

                } else if (rand == 7) {
                   GameObject PLATFORM07 = Instantiate(platforms[rand], transform.position, Quaternion.Euler(0, 151, 0));
                    PLATFORM07.transform.parent = parentObj.transform;
                    PLATFORM07.transform.localScale = new Vector3(0.3051436f, 0.00002f, 0.3051436f);

                } else {
                   GameObject PLATFORM08 = Instantiate(platforms[rand], transform.position, Quaternion.Euler(0, 0, 0));
                    PLATFORM08.transform.parent = parentObj.transform;
                    PLATFORM08.transform.localScale = new Vector3(0.3051436f, 0.00002f, 0.3051436f);

                }
            }
            yield return new WaitForSeconds(SpawnWait);
        }

    }
}
