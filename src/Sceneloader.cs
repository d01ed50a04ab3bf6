/*
 * Wraps scene changes: reload the active scene by build index, load index 0, advance one build
 * index, load the scene named Rules, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Sceneloader : MonoBehaviour
{
   private int ReturnCurrentSceneIndex()
   {
      return SceneManager.GetActiveScene().buildIndex; 

   }

   public void LoadCurrentScene()
   {
      SceneManager.LoadScene(ReturnCurrentSceneIndex()); 
   }

   public void LoadMainMenu()
   {
      SceneManager.LoadScene (0);
   }

   public void LoadNextLevel()
   {
      SceneManager.LoadScene (ReturnCurrentSceneIndex() + 1);
   }

   public void LoadRules()
   {
    SceneManager.LoadScene ("Rules");
   }

  public void ExitGame()
  {
   Application.Quit();
  }


}
