/*
 * Each frame while the finger is down and the game is not stopped, the blade moves to the touch's
 * world point and cuts every fruit within cuttingRadius, measured in x and y only.
 */
using UnityEngine;

public class Blade : MonoBehaviour {
    public static bool isCutting;
    public float cuttingRadius = 0.5f;

    void Update() {
        isCutting = Input.GetMouseButton(0) && !GameScript.isGameStopped;
        if (isCutting) {
            transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            foreach (Fruit fruit in FindObjectsOfType<Fruit>()) {
                if (Vector2.Distance(transform.position, fruit.transform.position) < cuttingRadius) {
                    fruit.cut();
                }
            }
        }
    }
}
