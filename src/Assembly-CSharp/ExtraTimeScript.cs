/*
 * Adds ten seconds to the game time, spends one saved extra-time joker and clears the open flag
 * when destroyed a second later.
 */
using UnityEngine;

public class ExtraTimeScript : MonoBehaviour {
    public int extraSeconds = 10;

    void Start() {
        GameScript.isExtraTimeOpen = true;
        GameScript.time += extraSeconds;
        MenuController.player.extraTimeCount--;
        MenuController.updatePlayer();
        Destroy(gameObject, 1);
    }

    void OnDestroy() {
        GameScript.isExtraTimeOpen = false;
    }
}
