/*
 * Drives a homing projectile that turns its local left side toward the object tagged "Player" and
 * moves that way at velocity. It aims once on creation and again whenever timeBetweenBullets
 * elapses. The collision callbacks only set flags, and FixedUpdate acts on them. Touching the
 * player deals damagePerShot at most once per timeBetweenAttacks and then destroys the projectile.
 * Any other collision hides the FirePoint4 child, plays the Explode animation and destroys it
 * after 1.08 seconds. It is also destroyed 0.2 seconds after selfDestructionTimeLimit elapses.
 */
using UnityEngine;

public class ProjectileShooter : MonoBehaviour
{
    private Rigidbody2D rb;
    private float timer;
    private float attackTimer;
    private float selfDestructionTimer=0;
    public float selfDestructionTimeLimit;
    private bool isTouchingThePlayer; 
    private GameObject player;
    private PlayerHealth playerHealth;
    private ParticleSystem ps;
    private GameObject child;
    private bool hasCollided;
    private Animator animator;
    private Animation anim;
    
    public int damagePerShot = 20;
    public float timeBetweenBullets = 100f;
    public float timeBetweenAttacks = 1f;
    public float range = 100f;
    public float velocity = 15f;

    private float turn = 20f;
    
    void Awake()
    {
        rb = transform.GetComponent<Rigidbody2D>();
        timer = 0f;
        attackTimer = 0f;
        isTouchingThePlayer = false;
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<PlayerHealth>();
        child = transform.FindChild("FirePoint4").gameObject;
        animator = GetComponent<Animator>();
        Shoot();
    }
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so these timers advance once
        // per physics step.
        timer += Time.deltaTime;
        attackTimer += Time.deltaTime;
        selfDestructionTimer += Time.deltaTime;
        if (timer >= timeBetweenBullets)
        {
            Shoot();
        }
        
        if (selfDestructionTimer >= selfDestructionTimeLimit)
        {
            Destroy(gameObject, 0.2f);
        }

        // A collision with the player sets both flags, so this branch runs only for other objects
        // or after the player has separated again.
        if (hasCollided==true && isTouchingThePlayer==false)
        {
            child.SetActive(false);
            transform.GetComponent<Renderer>().enabled = true;
            animator.SetBool("Explode", true);

            Destroy(gameObject, 1.08f);
        }

        if (isTouchingThePlayer==true)
        {
            if (attackTimer >= timeBetweenAttacks)
            {
                attackTimer = 0;
                playerHealth.TakeDamage(damagePerShot);
                Destroy(gameObject, 0.2f);
            }
            
        }
    }

    protected void OnCollisionEnter2D(Collision2D other)
    {
        hasCollided = true;
        if (other.gameObject == player)
        {
            
            isTouchingThePlayer = true;
            print("player");
        }
    }

    protected void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject == player)
        {
            isTouchingThePlayer = false;
        }
    }


    void Shoot()
    {
        timer = 0f;
        Vector3 direction = player.transform.position - transform.position;
        Quaternion desiredRotation = Quaternion.FromToRotation(-transform.right, direction) * transform.rotation;
        // Quaternion.Lerp clamps its factor to 1, so a factor of 5000 snaps straight to the
        // desired rotation.
        transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, 5000);
        
        rb.velocity = -transform.right * velocity;
       
    }
}
