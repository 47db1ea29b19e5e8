/*
 * Deals 20 damage to the object tagged "Mummy" while Q is held, at most once every half second,
 * because each scratch resets the shared timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScratch : MonoBehaviour
{
    public EnemyHealth enemyHealth;

    private float timer;
    private float timeBetweenAttacks = .5f;
   
    void Start()
    {
        enemyHealth = GameObject.FindGameObjectWithTag("Mummy").GetComponent<EnemyHealth>();
        timer = 0;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (Input.GetKey(KeyCode.Q) && timer >= timeBetweenAttacks)
        {
            scratch();
        }
    }

    void scratch()
    {
        timer = 0;
        // Damage is skipped once the enemy's health reaches zero.
        if (enemyHealth.currentHealth > 0)
        {
            enemyHealth.TakeDamage(20);
        }
    }
}
