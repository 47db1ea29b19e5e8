/*
 * Counts the water detector triggers the character is inside and keeps the Water that owns the
 * last one entered. From these it tells whether the character is in water, rising in it, or at or
 * above the surface height.
 */
using UnityEngine;

public class PlatformerCharacter2D : MonoBehaviour
{
    private int waterTriggers;
    private Water water;
    private Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<WaterDetector>() != null)
        {
            waterTriggers++;
            water = other.GetComponentInParent<Water>();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<WaterDetector>() != null)
        {
            waterTriggers--;
        }
    }

    public bool isPlayerInWater()
    {
        return waterTriggers > 0;
    }

    public bool isPlayerAcceleratingInWater()
    {
        return isPlayerInWater() && rb.velocity.y > 0;
    }

    public bool playerNeedsToBeRoofedInWater()
    {
        return isPlayerInWater() && transform.position.y >= water.spawnTop;
    }
}
