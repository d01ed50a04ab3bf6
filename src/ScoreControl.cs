/*
 * Counts points from zero, because startingScore is never assigned, and writes the count into the
 * UI Text after every increase.
 */
using UnityEngine;
using UnityEngine.UI;



public class ScoreControl : MonoBehaviour
{
    [SerializeField] Text scoreText;

   int startingScore;
   int currentScore; 

    private void Start()
    {
       currentScore = startingScore;
       ShowScore();
       
    }

    public void IncreaseTheScore()
    {
        currentScore++;
        ShowScore();
        
    }

    private void ShowScore()
    {
        scoreText.text = currentScore.ToString();
    }

}
