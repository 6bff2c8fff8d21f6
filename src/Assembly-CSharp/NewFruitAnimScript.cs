/*
 * Holds the image that setSprite fills with a fruit's sprite to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewFruitAnimScript : MonoBehaviour {
    public Image fruitImage;

    public void setSprite(Sprite sprite) {
        fruitImage.sprite = sprite;
    }
}
