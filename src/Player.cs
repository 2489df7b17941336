using UnityEngine;

public class Player : MonoBehaviour {

    // True while the ball is a bomb; ChangeMaterial shows Fire and the bomb look meanwhile.
    public static bool BombBall;
}
