/*
 * Drives the game from the console. It builds GameScene, then repeats one cycle per input line:
 * apply the line as a command, run frames, print a text summary of the scene. The loop ends on
 * MenuScene or at end of input. SceneManager's load hook points back at load, so a scene change
 * rebuilds through the same path. Commands are "wait s", "touch x y", "lift" and "click name". Any
 * other word, or an empty line, only advances two frames.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host: builds the scenes, runs the engine's frames and turns typed commands into touches and button clicks.
public static class Host {

    public static string scene;

    public static void Main() {
        load("GameScene");
        string line = "";
        // The first pass runs the empty line, so two frames pass before the first printout.
        while (scene != "MenuScene" && line != null) {
            command(line);
            System.Console.WriteLine(scene == "MenuScene" ? scene : screen());
            line = System.Console.ReadLine();
        }
    }

    public static void load(string name) {
        scene = name;
        SceneManager.onLoad = load;
        if (name == "GameScene") {
            GameScene.build();
        } else if (name == "LoadingScene") {
            // A loading scene is never shown; it goes straight on to GameScene.
            SceneManager.LoadScene("GameScene");
        }
    }

    public static void wait(float seconds) {
        // Time runs at 30 frames a second. For example, wait 0.5 runs 15 frames of 1/30 s each,
        // and wait 0.01 rounds to no frames.
        for (int i = 0; i < System.Math.Round(seconds * 30); i++) {
            Engine.RunFrame(1 / 30f);
        }
    }

    public static void command(string line) {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault()) {
            case "wait":
                // Parsing uses the invariant culture, so "0.5" reads the same in every locale. A
                // missing number throws.
                wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "touch":
                // The finger stays down across later commands until "lift", so Blade cuts in every
                // frame in between.
                Input.fingerDown = true;
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "lift":
                Input.fingerDown = false;
                break;
            case "click":
                click(words[1]);
                break;
        }
        wait(2 / 30f); //a scene loaded at the end of the first frame starts in the second
    }

    public static void click(string name) {
        Button button = shownButton(name);
        GameScript game = Object.FindObjectsOfType<GameScript>().FirstOrDefault();
        // A name with no shown, interactable button does nothing.
        if (button != null) {
            game.setEnableButtonClicking(true);
            button.onClick.Invoke();
            game.setEnableButtonClicking(false);
        }
    }

    public static string screen() {
        Camera camera = Camera.main;
        string texts = string.Join("  ", Object.FindObjectsOfType<Text>().Select(t => t.gameObject.name + " \"" + t.text + "\""));
        string panels = string.Join(" ", new[] { "pausePanel", "resultPanel", "lightningFlash", "newFruitAnim" }.Where(isActive));
        string jokers = string.Join(", ", new[] { "lightning", "extraTime", "x2" }.Select(n => n + (shownButton(n) != null ? " on" : " off")));
        // Only objects named like fruit whose position maps inside the screen are listed. onScreen
        // gives "" otherwise, and the EndsWith(")") test drops those.
        string fruit = string.Join("  ", Object.FindObjectsOfType<Transform>().Where(t => GameScene.fruitNames.Contains(t.gameObject.name)).Select(t => t.gameObject.name + " " + onScreen(camera, t)).Where(f => f.EndsWith(")")));
        string birds = string.Join("  ", Object.FindObjectsOfType<Bird>().Select(b => onScreen(camera, b.transform)).Where(b => b != ""));
        // The weather shows "sun" when a sun panel is active and "rain" in every other case.
        return "[" + scene + "] camera y " + camera.transform.position.y.ToString("0.0") + (isActive("sun") ? ", sun" : ", rain") + (isActive("mark") ? ", x2 mark on" : "")
            + "\n  texts: " + texts + "\n  open: " + panels + "\n  jokers: " + jokers + "\n  fruit: " + fruit + "\n  birds: " + birds;
    }

    //a button that is shown and interactable, or null
    static Button shownButton(string name) {
        return Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name && b.interactable);
    }

    static bool isActive(string name) {
        return Object.FindObjectsOfType<Transform>().Any(t => t.gameObject.name == name);
    }

    static string onScreen(Camera camera, Transform t) {
        Vector3 p = camera.WorldToScreenPoint(t.position);
        // With the camera at the origin and size 5, a point at (1, 2) prints as (380,560). Both
        // screen edges count as inside.
        return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height ? "(" + (int)p.x + "," + (int)p.y + ")" : "";
    }
}
