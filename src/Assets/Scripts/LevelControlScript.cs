/*
 * Tracks how many green and purple lemmings reached their portals, shows the counts on UI text,
 * and once both targets are met stops every spawner and reveals the win panel. Portals feed
 * addPoints, Update checks the targets each frame, and the retry, next-level and menu methods load
 * scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelControlScript : MonoBehaviour
{
    public float greensNeeded;
    public float purpsNeeded;
    private float greensGot = 0;
    private float purpsGot = 0;
    public int levelNum;

    public int finalLevelNum;
    private bool gameOver;

    private GameObject[] Spawners;
    public GameObject winText;
    public GameObject nextButton;
    public GameObject nextButtonText;
    public GameObject winBG;
    public GameObject greensGotText;
    public GameObject purpsGotText;

    void Start()
    {
        // Spawners are collected once here, so Win only stops spawners tagged when the scene
        // starts.
        Spawners = GameObject.FindGameObjectsWithTag("Spawner");
        greensGotText.GetComponent<Text>().text = 0.ToString();
        purpsGotText.GetComponent<Text>().text = 0.ToString();
    }

    public void addPoints(string theirTag)
    {
        // Tags other than Green and Purp add nothing.
        if (theirTag == "Green")
        {
            greensGot++;
            greensGotText.GetComponent<Text>().text = ((int)greensGot).ToString();
        }
        else if (theirTag == "Purp")
        {
            purpsGot++;
            purpsGotText.GetComponent<Text>().text = ((int)purpsGot).ToString();
        }
    }

    void Update()
    {
        // gameOver makes Win run only once, although the targets stay met on later frames.
        if(greensGot >= greensNeeded && purpsGot >= purpsNeeded && !gameOver)
        {
            Win();
        }
    }

    void Win()
    {
        foreach (GameObject spawner in Spawners)
        {
            spawner.GetComponent<SpawnerScript>().spawning = false;
        }
        winText.GetComponent<Text>().enabled = true;
        winBG.GetComponent<Image>().enabled = true;
        nextButton.GetComponent<Image>().enabled = true;
        nextButtonText.GetComponent<Text>().enabled = true;
        gameOver = true;
    }

    public void retryLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void nextLevel()
    {
        // Scene names are built from the number, e.g. levelNum 2 loads Level 3; on the final level
        // the menu loads instead.
        if(levelNum != finalLevelNum)
            SceneManager.LoadScene("Level " + (levelNum + 1));
        else
            backToMenu();
    }

    public void backToMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }
}
