/*
 * Runs the title scene. It restores the saved master volume, plays the music and quits on Escape.
 * Continue loads the picker as it was; start wipes the saved progress except keys and the present
 * count, then loads the picker at world 0.
 */
using UnityEngine;

public class StartScreenManager : MonoBehaviour
{
    public AudioSource BGM;

    public tk2dUIItem startGame;
    public tk2dUIItem continueGame;

    private void Awake()
    {
        // The int key gives 1 for full volume by default and 0 for muted, which is what
        // UIButton.Mute saves through GameManager.
        AudioListener.volume = PlayerPrefs.GetInt("13755_volumeNum", 1);
    }

    private void Start()
    {
        BGM.Play();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    private void OnEnable()
    {
        continueGame.OnClickUIItem += OnClick;
        startGame.OnClickUIItem += OnClick;
    }

    private void OnDisable()
    {
        continueGame.OnClickUIItem -= OnClick;
        startGame.OnClickUIItem -= OnClick;
    }

    private void OnClick(tk2dUIItem item)
    {
        if (item == continueGame)
        {
            ContinueGame();
        }
        if (item == startGame)
        {
            StartGame();
        }
    }

    private void ContinueGame()
    {
        Application.LoadLevel("Select Level");
    }

    private void StartGame()
    {
        // Keys and PresentNum are read before DeleteAll and written back afterwards; every other
        // saved key is deleted, including level scores, diamonds and world unlocks.
        int keyNum = PlayerPrefs.GetInt("KeyNum");
        int presentNum = PlayerPrefs.GetInt("PresentNum");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("KeyNum", keyNum);
        PlayerPrefs.SetInt("PresentNum", presentNum);
        // The static world index would otherwise keep its last value across the scene load.
        SelectControl.levelNum = 0;
        ContinueGame();
    }
}
