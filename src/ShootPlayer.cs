using UnityEngine;
using UnityEngine.UI;
public class ShootPlayer: MonoBehaviour
{
    public Transform flameParticle;
    public int damagePerShot = 20;                  // The damage inflicted by each bullet.
    public float timeBetweenBullets = 2f;        // The time between each shot.
    public float range = 100f;                      // The distance the gun can fire.


    private float timer;                            // A timer to determine when to fire.
    private Ray shootRay;                  // A ray from the gun end forwards.
    private RaycastHit shootHit;        // A raycast hit to get information about what was hit.
    private int shootableMask;                    // A layer mask so the raycast only hits things on the shootable layer.
    private ParticleSystem gunParticles;                    // Reference to the particle system.
    private LineRenderer gunLine;            // Reference to the line renderer.
    private AudioSource gunAudio;                    // Reference to the audio source.
    private Light gunLight;                        // Reference to the light component.
    private float effectsDisplayTime = 0.2f;        // The proportion of the timeBetweenBullets that the effects will display for.
    private int floorMask;
    private GameObject player;

    /// <summary>
    /// Needs a ParticleSystem and LineRenderer on this object and a Player-tagged object in the
    /// scene.
    /// </summary>
    void Awake()
    {
        // Rays hit both the Player and Floor layers, so floor between this object and the player
        // takes the shot instead.
        shootableMask = LayerMask.GetMask("Player");
        floorMask = LayerMask.GetMask("Floor");
        gunParticles = GetComponent<ParticleSystem>();
        gunLine = GetComponent<LineRenderer>();
        player = GameObject.FindGameObjectWithTag("Player");
    }


    void Update()
    {
        
        timer += Time.deltaTime;
        
        // Fires on a fixed cycle of timeBetweenBullets seconds; no input is needed.
        if (timer >= timeBetweenBullets)
        {

            Shoot();

        }

        // The line hides after 2 * 0.2 = 0.4 seconds of each 2 second cycle.
        if (timer >= timeBetweenBullets * effectsDisplayTime)
        {
            DisableEffects();
        }
    }

    public void DisableEffects()
    {
        gunLine.enabled = false;
    }
    

    void Shoot()
    {
        timer = 0f;


        gunParticles.Stop();
        gunParticles.Play();
        gunLine.enabled = true;
        gunLine.SetPosition(0, transform.position);

        shootRay.origin = transform.position;
        shootRay.direction = player.transform.position - transform.position;
        RaycastHit2D hit = Physics2D.Raycast(shootRay.origin, shootRay.direction, range, shootableMask | floorMask);
        if (hit.collider != null)
        {
            PlayerHealth playerHealth = hit.collider.GetComponent<PlayerHealth>();
            if (playerHealth != null)
            {
                playerHealth.TakeDamage(damagePerShot);
            }
            else
            {
                // A hit on a collider without PlayerHealth spawns a flame there that lasts until
                // just before the next shot: 2 - 0.1 = 1.9 seconds.
                Transform flame = Instantiate(flameParticle, hit.point, flameParticle.rotation) as Transform;
                Destroy(flame.gameObject, timeBetweenBullets - 0.1f);
            }
            gunLine.SetPosition(1, hit.point);
        }
        else
        {
            gunLine.SetPosition(1, shootRay.origin + shootRay.direction * range);
        }
    }


}
