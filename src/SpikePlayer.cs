/*
 * Damages the player by damage once per second while its collider touches this object. The
 * collision callbacks only toggle playerInRange, and Update applies the damage.
 */
using UnityEngine;

public class SpikePlayer : MonoBehaviour
{
    PlayerHealth playerHealth;
    public int damage;
    bool playerInRange;
    GameObject player;
    float timer;
    float timeBetweenAttacks = 1f;
    // Use this for initialization
    void Start ()
    {
        timer = 0f;
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();

    }

    protected void OnCollisionEnter2D(Collision2D other)
    {
        

        if (other.gameObject == player)
        {

            
            playerInRange = true;
           
        }
      
    }

    protected void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject == player)
        {
            playerInRange = false;
        }
        
    }
    // Update is called once per frame
    void Update ()
    {
        // The timer keeps running while there is no contact, so a player who arrives after a
        // second or more without hits is damaged on the first frame of contact.
        timer += Time.deltaTime;
        if (timer >= timeBetweenAttacks && playerInRange)
        {
            timer = 0f;
            playerHealth.TakeDamage(damage);
        }
        
    }
}
