using UnityEngine;

public class Bird : MonoBehaviour {
    public float speed = 3;
    private float edge;

    public void setStartPosition() {
        // Half the visible width plus one unit. For example, size 5 at 1600x900 gives about 9.9,
        // so birds start and vanish just off screen.
        edge = Camera.main.orthographicSize * Screen.width / Screen.height + 1;
        int direction = Random.Range(0, 2) == 0 ? 1 : -1; //1 to the right, -1 to the left
        transform.localPosition = new Vector3(-direction * edge, Random.Range(-2f, 4f), 1);
        transform.eulerAngles = new Vector3(0, direction > 0 ? 0 : 180, 0);
        speed *= direction;
    }

    void Update() {
        transform.localPosition += new Vector3(speed * Time.deltaTime, 0); //speed holds the direction, so not in the turned local space
        if (transform.localPosition.x > edge || transform.localPosition.x < -edge) {
            Destroy(gameObject);
        }
    }
}
