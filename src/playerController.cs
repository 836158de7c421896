/*
 * Moves the player between three lanes and gives it a random colour whose name is stored in id.
 * Each block touched is judged by gameController.collisionResult against that id.
 */
using UnityEngine;
public class playerController : MonoBehaviour
{

    gameController g;

    public SpriteRenderer animationSprite;
    string id;

    void Start()
    {
        g = Camera.main.GetComponent<gameController>();
        changeColor();
    }



    void OnTriggerEnter2D(Collider2D coll)
    {
        // On a match, the hit block's row is sent off at speed 10 and the touched block is
        // destroyed. A mismatch needs nothing here, because endGame destroys the player.
        if (g.collisionResult(id, coll.tag, coll.gameObject))
        {
            coll.gameObject.GetComponentInParent<blockController>().speed = 10;
            Destroy(coll.gameObject);
        }



    }

    public void moveRight()
    {
        float x = gameObject.transform.position.x;

        // Lanes sit at -1.8, 0 and 1.8. Moving right from 1.8 gives 3.6, which wraps to -1.8;
        // moveLeft mirrors this.
        x += 1.8f;
        if (x > 1.8f)
        {
            x = -1.8f;
        }

        gameObject.transform.position = new Vector2(x, gameObject.transform.position.y);
    }

    public void moveLeft()
    {
        float x = gameObject.transform.position.x;

        x -= 1.8f;
        if (x < -1.8f)
        {
            x = 1.8f;
        }

        gameObject.transform.position = new Vector2(x, gameObject.transform.position.y);
    }

    public void changeColor()
    {
        // The integer Range excludes 3, so 0 to 2 map to the blocks' tags and colours. A re-roll
        // can repeat the old colour.
        int randomValue = Random.Range(0, 3);

        if(randomValue == 0)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color32(81, 195, 198, 255);
            animationSprite.GetComponent<SpriteRenderer>().color = new Color32(81, 195, 198, 255);
            id = "blue";
        }

        if (randomValue == 1)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color32(241, 201, 141, 255);
            animationSprite.GetComponent<SpriteRenderer>().color = new Color32(241, 201, 141, 255);
            id = "yellow";
        }

        if (randomValue == 2)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Color32(211, 77, 97, 255);
            animationSprite.GetComponent<SpriteRenderer>().color = new Color32(211, 77, 97, 255);
            id = "red";
        }

    }
}
