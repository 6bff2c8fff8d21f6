using UnityEngine;

// The menu of MenuScene, which is not part of this code: only the settings and the player that GameScene shares.
public class MenuController : MonoBehaviour {

    public static bool isSoundOpen = PlayerPrefs.GetInt("isSoundOpen", 1) == 1;
    public static Player player = loadPlayer();

    static Player loadPlayer() {
        string json = PlayerPrefs.GetString("player", "");
        return json == "" ? new Player() : JsonUtility.FromJson<Player>(json);
    }

    public static void levelSuccess(int score, int diamondCount) {
        player.level++;
        player.diamonds += diamondCount;
        player.score += score;
        updatePlayer();
    }

    public static void updatePlayer() {
        PlayerPrefs.SetString("player", JsonUtility.ToJson(player));
        PlayerPrefs.Save();
    }
}
