/*
 * Keeps the player circle's colour as one of three ids and asks the game controller to judge each
 * trigger contact against it. click cycles the colour 0, 1, 2, 0. changeColor tints the circle and
 * its animation sprite, sets id to the tag the blocks carry and marks the current colour in a
 * three-slot indicator. Start sets colour 0, so id is "blue" before any contact.
 */
using UnityEngine;

public class playerControllerFast : MonoBehaviour {

    private gameControllerFast g;
    private SpriteRenderer playerRenderer;
    private SpriteRenderer animationRenderer;
    public SpriteRenderer animationSprite;

    /// <summary>
    /// Compared directly with a block's tag, so these strings must match the tags set in
    /// gameControllerFast.randomColorBlocks.
    /// </summary>
    private string id;

    private int colorValue = 0;

    public SpriteRenderer[] actualColor = new SpriteRenderer[3];

    public Sprite fillColor;
    public Sprite strokeColor;

    void Start () {
        g = Camera.main.GetComponent<gameControllerFast>();
        playerRenderer = gameObject.GetComponent<SpriteRenderer>();
        animationRenderer = animationSprite.GetComponent<SpriteRenderer>();
        changeColor(0);
    }

    void OnTriggerEnter2D (Collider2D coll) {

        if(g.collisionResult(id, coll.tag, coll.gameObject)) {
            // On a match the hit row's speed is raised to 10 before the touched block is
            // destroyed, so the rest of the row leaves the screen quickly.
            coll.gameObject.GetComponentInParent<blockController>().speed = 10f;
            Destroy(coll.gameObject);
        }
    }

    public void click () {

        colorValue++;
        if (colorValue > 2) {
            colorValue = 0;
        }

        changeColor(colorValue);
    }

    public void changeColor (int value) {
        if (value == 0) {
            playerRenderer.color = new Color32(81, 195, 198, 255);
            animationRenderer.color = new Color32(81, 195, 198, 255);
            id = "blue";
        }
        if (value == 1) {
            playerRenderer.color = new Color32(241, 201, 141, 255);
            animationRenderer.color = new Color32(241, 201, 141, 255);
            id = "yellow";
        }
        if (value == 2) {
            playerRenderer.color = new Color32(211, 77, 97, 255);
            animationRenderer.color = new Color32(211, 77, 97, 255);
            id = "red";
        }

        showActualColor(value);
    }

    /// <summary>
    /// The filled slot is offset from the colour index: colour 0 fills slot 1, colour 1 fills slot
    /// 2 and colour 2 fills slot 0.
    /// </summary>
    private void showActualColor (int colorID) {
        if (colorID == 0) {
            actualColor[0].sprite = strokeColor;
            actualColor[1].sprite = fillColor;
            actualColor[2].sprite = strokeColor;
        }

        if (colorID == 1) {
            actualColor[0].sprite = strokeColor;
            actualColor[1].sprite = strokeColor;
            actualColor[2].sprite = fillColor;
        }

        if (colorID == 2) {
            actualColor[0].sprite = fillColor;
            actualColor[1].sprite = strokeColor;
            actualColor[2].sprite = strokeColor;
        }
    }


}
