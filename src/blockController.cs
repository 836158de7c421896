/*
 * Moves a block row down at speed units per second and destroys the row once no camera sees it.
 * disableCollision switches off every block's collider.
 */
using UnityEngine;

public class blockController : MonoBehaviour {

    public float speed;
    public GameObject[] blocksArray = new GameObject[3];
    public int[] blocksValue = new int[3];

	public void Update() {
        transform.Translate(Vector2.down * Time.deltaTime * speed);
    }

	public void disableCollision () {

        foreach(GameObject child in blocksArray) {
            child.GetComponent<BoxCollider2D>().enabled = false;
        }

	}

    void OnBecameInvisible() {
        Destroy(gameObject);
    }
}
