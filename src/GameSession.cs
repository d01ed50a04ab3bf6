/*
 * Manages the pause, game-over and confirmation menus of a level. Showing a menu through
 * ShowCanvas freezes time and shows the cursor, while HideCanvas sets time scale back to 1 and
 * hides the cursor, so the order of these calls decides whether the game runs. Flags record which
 * menus are open, and Escape checks them before acting. Confirmation dialogs hide the pause or
 * game-over menu beneath them, and the No buttons bring it back. Each of these steps moves the
 * EventSystem selection so that keyboard or gamepad navigation lands on a button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;


public class GameSession : MonoBehaviour
{
    [Header ("First Canvas")]
    [SerializeField] GameObject pauseMenu;
    [SerializeField] GameObject gameOverMenu;

    [Header ("Last Canvas")]
    [SerializeField] GameObject confirmationMainMenu;
    [SerializeField] GameObject confirmationQuitGame;

    [Header ("Buttons For Event System")]
    [SerializeField] GameObject pauseMenuButtonActive;
    [SerializeField] GameObject  gameOverMenuButtonActive;
    [SerializeField] GameObject mainMenuButtonActive;
    [SerializeField] GameObject quitGameButtonActive;

    private float startingGameSpeed = 1f;

    private bool canvasActive;
    private bool confirmationCanvasActive;

    private bool pauseActive;
    private bool gameOverCanvasActive;

    private float timeUntillReload = 1.5f;
    
    private void Start()
    {
        HideCanvas(pauseMenu);
        HideCanvas(gameOverMenu);
        Cursor.visible = false;
        
    }

    private void Update()
    {
        ProcessPause();
    }

    private void ProcessPause()
    {

        if(Input.GetKeyDown (KeyCode.Escape))
          {
            // Escape opens the pause menu only when no menu, confirmation or game-over screen is
            // up. It closes the pause menu only when that menu alone is open, and it does nothing
            // in any other state.
            if(canvasActive == false && confirmationCanvasActive == false && gameOverCanvasActive == false)
            {
                ShowCanvas(pauseMenu);
                canvasActive = true;
                pauseActive = true;
                FirstCanvasButtonSelected();
            }
          
            else
            if(canvasActive == true && confirmationCanvasActive == false && gameOverCanvasActive == false)
            {
                HideCanvas(pauseMenu);    
                canvasActive = false;
                pauseActive = false;
            }
         } 

    }

    public void ProcessGameOver()
    {

        // Set before the coroutine starts, so Escape stops working at once, including during the
        // delay.
        gameOverCanvasActive = true;
        StartCoroutine(ProcessGameOverCoroutine());

    }

    IEnumerator ProcessGameOverCoroutine()
    {   

        // Stops movement and firing input; nothing in this class enables the controller again.
        FindObjectOfType<PlayerController>().GetComponent<PlayerController>().enabled = false;
        
        canvasActive = true;

        // WaitForSeconds counts scaled time, so the 1.5 second delay runs while time scale is
        // still 1, and the game freezes only when the menu appears.
        yield return new WaitForSeconds(timeUntillReload);

        ShowCanvas(gameOverMenu);
        FirstCanvasButtonSelected();
    }

    


    public void ResumeGame()
    {
        HideCanvas(pauseMenu);
        canvasActive = false;
        pauseActive = false;
    }


    public void RestartLevel()
    {
      FindObjectOfType<Sceneloader>().LoadCurrentScene();

    }

    public void ShowConfirmationMainMenu()

    {
       confirmationCanvasActive = true;
       ShowCanvas(confirmationMainMenu);
       LastCanvasButtonSelected();
    }

    public void ShowConfirmationQuitGame()

    {
       confirmationCanvasActive = true;
       ShowCanvas(confirmationQuitGame);
       LastCanvasButtonSelected();
    }
    

    /// <summary>
    /// Sets time scale back to 1 on every call, even if another menu is still showing.
    /// </summary>
    private void HideCanvas(GameObject canvas)
    {
        Time.timeScale = startingGameSpeed;
        canvas.SetActive(false);
        Cursor.visible = false;

    }

    private void ShowCanvas (GameObject canvas)
    { 
       Time.timeScale = 0f;
       canvas.SetActive(true);
       Cursor.visible = true;
    }


    public void NoMainMenuButton()
    {
        
         // Calls SetActive directly instead of HideCanvas, so time scale stays at zero on the way
         // back to the menu underneath.
         confirmationMainMenu.SetActive(false);
         confirmationCanvasActive = false;
         ProcessEnablingMenu();
         FirstCanvasButtonSelected();
    }


    public void NoQuitGameButton()
    {
        confirmationQuitGame.SetActive(false);
         confirmationCanvasActive = false;
         ProcessEnablingMenu();
         FirstCanvasButtonSelected();
    }

    /// <summary>
    /// Pause takes precedence: if both flags were set, only the pause menu would be hidden.
    /// </summary>
    private void ProcessDisablingMenu()
    {
        if(pauseActive == true)
        {
         pauseMenu.SetActive(false);
        } 

        else
        if( gameOverCanvasActive == true)
        {
         gameOverMenu.SetActive(false);
        }

    }



    private void ProcessEnablingMenu()
    {
        if(pauseActive == true)
        {
         pauseMenu.SetActive(true);
        } 

        else
        if( gameOverCanvasActive == true)
        {
         gameOverMenu.SetActive(true);
        }

    }



    private void FirstCanvasButtonSelected()
    {
        // The selection is cleared first, so if neither menu qualifies, nothing stays selected.
        EventSystem.current.SetSelectedGameObject (null);
        if(pauseMenu.activeInHierarchy == true && confirmationCanvasActive == false)
        {
            EventSystem.current.SetSelectedGameObject (pauseMenuButtonActive);
        }
        else

        if(gameOverMenu.activeInHierarchy == true && confirmationCanvasActive == false)
        {
            EventSystem.current.SetSelectedGameObject (gameOverMenuButtonActive);
        }
        
    }

    private void LastCanvasButtonSelected()
    {
        EventSystem.current.SetSelectedGameObject (null);
        if (confirmationMainMenu.activeInHierarchy==true && confirmationCanvasActive == true)
        {
            EventSystem.current.SetSelectedGameObject (mainMenuButtonActive);
             ProcessDisablingMenu();
        }


        else

        if (confirmationQuitGame.activeInHierarchy==true && confirmationCanvasActive == true)
        {
            EventSystem.current.SetSelectedGameObject (quitGameButtonActive);
             ProcessDisablingMenu();
        }
    }
    
   
}
