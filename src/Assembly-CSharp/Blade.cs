using UnityEngine;

public class Blade : MonoBehaviour {
    public static bool isCutting;

    void Update() {
        isCutting = Input.GetMouseButton(0) && !GameScript.isGameStopped;
    }
}
