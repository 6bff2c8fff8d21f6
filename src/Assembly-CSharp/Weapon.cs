/*
 * Holds a weapon's sprite. GameScene names the weapons weapon1 to weapon3.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
    public Sprite image;
}
