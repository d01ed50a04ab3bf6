/*
 * Gives an enemy health that falls by ten on each particle collision. The hit that brings health
 * to zero or below spawns an explosion under a tagged folder, destroys the enemy and adds one
 * point through ScoreControl.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{

    [SerializeField] GameObject explosionVFX;

    private GameObject enemyExplosionVFXFolder;

    private float delayBeforeDestroying = 1f;

    private int startingHealth =20;
    private int ammountOfDamage =10;

    private int currentHealth;

    private void Start()
    {
        // Two hits of 10 destroy an enemy that starts at 20; a hit after that, before
        // destruction takes effect, is ignored.
        currentHealth = startingHealth;
        ProcessEnemyExplosionVFXToFolder();
            }
    private void OnParticleCollision(GameObject other)
    {
        ProcessDamage();

    }

    private void ProcessExplosion()
    {
        // The explosion instance is parented to the folder and removed after one second,
        // separately from the enemy.
        GameObject explosion = Instantiate(explosionVFX, this.transform.position, Quaternion.identity);
        explosion.transform.parent = enemyExplosionVFXFolder.transform;
        Destroy(explosion, delayBeforeDestroying);
        Destroy(this.gameObject);

    }

    private void ProcessDamage()
    {
        if(currentHealth <= 0)
        {
            return;
        }
        currentHealth = currentHealth - ammountOfDamage;
    
        if(currentHealth <= 0)
        {
            ProcessExplosion();
            FindObjectOfType<ScoreControl>().IncreaseTheScore();
        }
    }


    private void ProcessEnemyExplosionVFXToFolder()
    {
        // Needs an object tagged Enemy Explosion VFX Folder in the scene; without it,
        // ProcessExplosion fails when it sets the parent.
        enemyExplosionVFXFolder = GameObject.FindWithTag("Enemy Explosion VFX Folder");
    }

   

}
