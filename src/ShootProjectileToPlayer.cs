/*
 * Spawns a copy of projectile two units above this object every five seconds, keeping the prefab's
 * own rotation.
 */
using UnityEngine;

public class ShootProjectileToPlayer : MonoBehaviour
{

    private float timer;

    private float timeBetweenInstantiations = 5f;
    public Transform projectile;
   
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= timeBetweenInstantiations)
        {
            timer = 0;
            Instantiate(projectile, transform.position+ 2*Vector3.up, projectile.rotation);
        }
    }
}
