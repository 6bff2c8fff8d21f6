/*
 * Turns double points on for ten seconds, spends one saved x2 joker, and turns double points off
 * again when destroyed.
 */
using UnityEngine;

public class X2PointScript : MonoBehaviour {
    public int x2Seconds = 10;

    void Start() {
        GameScript.isX2PointOpen = true;
        MenuController.player.x2PointCount--;
        MenuController.updatePlayer();
        Destroy(gameObject, x2Seconds);
    }

    void OnDestroy() {
        GameScript.isX2PointOpen = false;
    }
}
