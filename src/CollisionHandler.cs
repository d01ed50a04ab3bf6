/*
 * Handles the ship entering a trigger collider. A collider tagged Finish loads the next scene
 * through Sceneloader. Any other collider hides the mesh, plays the explosion particles and this
 * object's AudioSource, and then asks GameSession to run game over.
 */
using UnityEngine;





public class CollisionHandler : MonoBehaviour
{
    
    [SerializeField] ParticleSystem explosionVFX;

    private  AudioSource audioSource ;

    private bool explosionVFXActive;

    
    
    


    private void OnTriggerEnter(Collider other)

      {

        
                if (other.gameObject.tag != "Finish")
              {
                ProcessExplosionVFX();
                ProcessExplosionSFX();
                FindObjectOfType<GameSession>().ProcessGameOver();   
                }        

                else
                {
                FindObjectOfType<Sceneloader>().LoadNextLevel();
                }
    
      }


    private void ProcessExplosionVFX()

    {
        // The flag makes the explosion play only once when several triggers are entered.
        if (explosionVFXActive == false)
        {
        GetComponent<MeshRenderer>().enabled = false;
        explosionVFX.Play();
                explosionVFXActive = true;
        }
    }
    

    private void ProcessExplosionSFX()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.Play();
    }


}
