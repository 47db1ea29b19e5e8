/*
 * Fires a 2D hitscan shot along the object's local down axis while T is held. A shared timer
 * limits it to one shot per timeBetweenBullets. Each shot damages any EnemyHealth hit on the
 * "Shootable" layer and draws a line from the muzzle to the hit point or to full range. Update
 * hides the line once the timer passes the effect window.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerShoot : MonoBehaviour
{
  
    public int damagePerShot = 20;                
    public float timeBetweenBullets = 0.5f;        
    public float range = 100f; 

    
    private float timer;                            
    private Ray shootRay;                  
    private RaycastHit shootHit;        
    private int shootableMask;                    
    private ParticleSystem gunParticles;                    
    private LineRenderer gunLine;            
    private AudioSource gunAudio;                    
    private Light gunLight;                        
    private float effectsDisplayTime = 0.2f;

    void Awake()
    {
        shootableMask = LayerMask.GetMask("Shootable");
        gunParticles = GetComponent<ParticleSystem>();
        gunLine = GetComponent<LineRenderer>();
        gunAudio = GetComponent<AudioSource>();
    }
   

    void Update ()
    {
        timer += Time.deltaTime;
        if (Input.GetKey(KeyCode.T) && timer >= timeBetweenBullets)
        {
            Shoot();
        }
        // With the defaults the line stays visible for 0.5 × 0.2 = 0.1 seconds after a shot.
        if (timer >= timeBetweenBullets * effectsDisplayTime)
        {
            DisableEffects();
        }
    }


    public void DisableEffects()
    {
        gunLine.enabled = false;
    }


    void Shoot ()
    {
        timer = 0f;


        // Stopping first restarts the particle burst even if the previous one is still playing.
        gunParticles.Stop();
        gunParticles.Play();
        gunLine.enabled = true;
        gunLine.SetPosition(0, transform.position);

        shootRay.origin = transform.position;
        shootRay.direction = -transform.up;
        print("Out");
        RaycastHit2D hit = Physics2D.Raycast(shootRay.origin, shootRay.direction, range, shootableMask);
        if (hit.collider != null)
        {

            print("Here21");
            EnemyHealth enemyHealth = hit.collider.GetComponent<EnemyHealth>();
            if (enemyHealth != null)
            {
                print("Hereinside");
                enemyHealth.TakeDamage(damagePerShot);
            }
            gunLine.SetPosition(1, hit.point);
        }
        else
        {
            // On a miss the line ends range units from the origin along the ray direction.
            gunLine.SetPosition(1, shootRay.origin + shootRay.direction * range);
        }
    }

}
