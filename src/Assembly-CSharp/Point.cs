/*
 * Shows a score change as "+15" or "-50" and removes it one second later. Zero shows as "+0".
 */
using UnityEngine;
using UnityEngine.UI;

public class Point : MonoBehaviour {

    public void setPoint(int point) {
        GetComponent<Text>().text = (point < 0 ? "" : "+") + point;
        Destroy(gameObject, 1);
    }
}
