using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    // The last checkpoint entered; null until one is.
    public static BoxCollider2D currentCheckpoint;
    public int startingHealth = 100;
    public int currentHealth;

    void Awake()
    {
        currentHealth = startingHealth;
    }

    public void TakeDamage(int amount)
    {
        currentHealth -= amount;
        if (currentHealth <= 0)
        {
            Death();
        }
    }

    public void Death()
    {
        // Before any checkpoint the level starts over; after one the player comes back there.
        if (currentCheckpoint == null)
        {
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            transform.position = currentCheckpoint.transform.position;
            currentHealth = startingHealth;
        }
    }
}
