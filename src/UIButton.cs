/*
 * Handles the in-level toolbar: restart, back to the picker, mute and share. Restart and select
 * stop Thief and clear the static touch flags of the four collider classes before loading a scene,
 * because static values survive Application.LoadLevel. Mute switches the listener volume between 0
 * and volumeNum and saves the result through GameManager.
 */
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public tk2dUIItem share;
    public tk2dUIItem restart;
    public tk2dUIItem selectLevel;
    public tk2dUIItem mute;
    public GameObject voice;
    /// <summary>
    /// Set to 1 in Start and never changed, so unmuting always restores full volume.
    /// </summary>
    private int volumeNum;

    public static float restartTime = 0;

    private void Start()
    {
        // The voice icon follows the current volume, which StartScreenManager may already have set
        // from PlayerPrefs.
        if (AudioListener.volume == 0)
        {
            voice.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            voice.GetComponent<Renderer>().enabled = true;
        }
        volumeNum = 1;
    }

    private void Update() { }

    private void OnEnable()
    {
        restart.OnClickUIItem += OnClick;
        selectLevel.OnClickUIItem += OnClick;
        mute.OnClickUIItem += OnClick;
        share.OnClickUIItem += OnClick;
    }

    private void OnDisable()
    {
        restart.OnClickUIItem -= OnClick;
        selectLevel.OnClickUIItem -= OnClick;
        mute.OnClickUIItem -= OnClick;
        share.OnClickUIItem -= OnClick;
    }

    private void OnClick(tk2dUIItem item)
    {
        if (restart == item)
        {
            Debug.Log("restart");
            RestartLevel();
        }

        if (selectLevel == item)
        {
            SelectLevel();
        }
        if (mute == item)
        {
            Mute();
        }
        if (share == item)
        {
            Share();
        }
    }

    private void RestartLevel()
    {
        // Moves the level timer's start to now before the play scene reloads.
        GameManager.startTime = Time.time;
        Thief.StopWalk();
        LeftCollider.leftTouch = false;
        RightCollider.rightTouch = false;
        UpCollider.upTouch = false;
        DownCollider.downTouch = false;
        Application.LoadLevel("Diamond Thief");
    }

    private void Mute()
    {
        if (AudioListener.volume == 0)
        {
            AudioListener.volume = volumeNum;
            voice.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            AudioListener.volume = 0;
            voice.GetComponent<Renderer>().enabled = false;
        }
        // Volume is only ever 0 or volumeNum here, so the int cast saves 0 or 1.
        GameManager._gameManager.SaveVolumeNum((int)AudioListener.volume);
    }

    private void SelectLevel()
    {
        Thief.StopWalk();
        LeftCollider.leftTouch = false;
        RightCollider.rightTouch = false;
        UpCollider.upTouch = false;
        DownCollider.downTouch = false;
        Application.LoadLevel("Select Level");
    }

    void Share()
    {
        // The message includes the "13755_finishedLevel" count, which reads as 0 when the key is
        // missing.
        EasySDK.CallShare("厌倦了一般游戏的无脑体验吗？想挑战高智商的游戏吗，那就快来玩《宝石大盗》吧，我已经玩到了" + PlayerPrefs.GetInt("13755_finishedLevel") + "关了，快来挑战我吧！");
    }
}
