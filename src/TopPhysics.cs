/*
 * Adds an edge collider along the surface of the parent Water, from spawnLeftCoordinateX to that
 * value plus spawnWidth at height spawnTop, and tags it "WaterTop". Each frame it reads the
 * player's PlatformerCharacter2D state to move the edge and decide whether it blocks. Outside
 * water the edge sits 5 units down as a trigger. Inside water it sits 2 units up.
 */
using UnityEngine;

public class TopPhysics : MonoBehaviour {
    private float TopX;
    private float TopY;
    private float TopWidth;
    GameObject player;
    PlatformerCharacter2D playerControls;
    EdgeCollider2D edgeCollider;
    // Use this for initialization
    void Start ()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        Water parentWater = transform.GetComponentInParent<Water>();
        TopX = parentWater.spawnLeftCoordinateX;
        TopY = parentWater.spawnTop;
        TopWidth = parentWater.spawnWidth;
        gameObject.AddComponent<EdgeCollider2D>();
        gameObject.GetComponent<EdgeCollider2D>().tag = "WaterTop";
        // A freshly added EdgeCollider2D holds two points, so indices 0 and 1 exist here.
        Vector2[] pointsVector2 = gameObject.GetComponent<EdgeCollider2D>().points;
        //Set First Co-Ordinates
        pointsVector2[0] = new Vector2(TopX,  TopY);
        pointsVector2[1] = new Vector2(TopX + TopWidth,  TopY);
        gameObject.GetComponent<EdgeCollider2D>().points = pointsVector2;

        gameObject.GetComponent<EdgeCollider2D>().offset = new Vector2(0, -5);
        gameObject.GetComponent<EdgeCollider2D>().isTrigger = true;
        edgeCollider = this.GetComponent<EdgeCollider2D>();
        playerControls = player.GetComponent<PlatformerCharacter2D>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        bool trigger = false;
        if (playerControls.isPlayerInWater())
        {
            gameObject.GetComponent<EdgeCollider2D>().offset = new Vector2(0, 2);
            if (playerControls.isPlayerAcceleratingInWater())
            {
                trigger = true;
            }
            else if (playerControls.playerNeedsToBeRoofedInWater() == false)
            {
                trigger = true;
            }
            else
            {
                // Only this case makes the surface solid: the player is in water, is not
                // accelerating, and needs to be roofed.
                trigger = false;
            }
        }
        else
        {
            gameObject.GetComponent<EdgeCollider2D>().offset = new Vector2(0, -5);
            trigger = true;
        }
        gameObject.GetComponent<EdgeCollider2D>().isTrigger = trigger;
    }
}
