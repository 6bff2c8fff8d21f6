/*
 * Cutting a fruit adds its points and counts it by name. Cutting a bomb subtracts its points and
 * counts nothing. Either way the object is destroyed.
 */
using UnityEngine;

public class Fruit : MonoBehaviour {
    public string fruitName; //cherry, pear, ... or bomb
    public int point = 10;

    public void cut() {
        if (fruitName == "bomb") {
            GameScript.removeScore(point, transform.position);
        } else {
            GameScript.addScore(point, transform.position);
            // Counting happens only for non-bombs, so bomb cuts never reach the result rows.
            countCuttedFruit();
        }
        // Destroyed only after scoring, which still reads its position for the popup.
        Destroy(gameObject);
    }

    void countCuttedFruit() {
        // A name outside the twelve listed, such as "bomb" or a misspelling, leaves every counter
        // unchanged.
        switch (fruitName) {
            case "cherry": GameScript.cuttedCherryCount++; break;
            case "pear": GameScript.cuttedPearCount++; break;
            case "apple": GameScript.cuttedAppleCount++; break;
            case "orange": GameScript.cuttedOrangeCount++; break;
            case "apricot": GameScript.cuttedApricotCount++; break;
            case "coconut": GameScript.cuttedCoconutCount++; break;
            case "pineapple": GameScript.cuttedPineappleCount++; break;
            case "plum": GameScript.cuttedPlumCount++; break;
            case "strawberry": GameScript.cuttedStrawberryCount++; break;
            case "melon": GameScript.cuttedMelonCount++; break;
            case "banana": GameScript.cuttedBananaCount++; break;
            case "grape": GameScript.cuttedGrapeCount++; break;
        }
    }
}
