/*
 * Handles the end-of-level panel. gameWin slides it in, shows the level number and time, clears
 * the board, plays the thief's win animation and scores one to three diamonds by comparing
 * GameManager's move count with its two thresholds. Scoring keeps the best saved score, opens the
 * next level and may unlock whole worlds by the saved diamond total, counting one pass present for
 * each world unlocked. The next button loads the following level, or returns to the picker once
 * level 30 is reached.
 */
using System.Collections;
using UnityEngine;

public class WinLevel : MonoBehaviour
{
    public tk2dUIItem next;
    public tk2dTextMesh levelNum;
    public tk2dTextMesh usedTime;


    public static WinLevel _winlevel;

    public GameObject thief;
    public GameObject[] diamonds;

    private tk2dSpriteAnimator thiefWin;
    /// <summary>
    /// Filled by GetTime; min is only added to, never set back to 0 there.
    /// </summary>
    private int min, second, millisecond;

    private void Start()
    {
        _winlevel = this;
        thiefWin = thief.GetComponent<tk2dSpriteAnimator>();
        for (int i = 0; i < diamonds.Length; i++)
        {
            diamonds[i].GetComponent<Renderer>().enabled = false;
        }
    }

    private void Update() { }

    public void gameWin()
    {
        // Slides the panel to y 0; OnClick moves it back to 7.2 before loading the next level.
        iTween.MoveTo(gameObject, iTween.Hash("y", 0, "time", 0.5f));
        levelNum.text = LevelSelect.levelCaseNum + "";
        GetTime();
        PlayThiefAnim();
        GetDiamondsNum();
    }

    private void OnEnable()
    {
        next.OnClickUIItem += OnClick;
    }

    private void OnDisable()
    {
        next.OnClickUIItem -= OnClick;
    }

    private void OnClick(tk2dUIItem item)
    {
        if (item == next)
        {
            // 30 is the last level. Below it, the button opens the next level; past it, it returns to
            // the picker without moving on or resetting the timer.
            if (LevelSelect.levelCaseNum < 30)
            {
                iTween.MoveTo(gameObject, iTween.Hash("y", 7.2f, "time", 0.5f));
                LevelSelect.levelCaseNum++;
                GameManager.startTime = Time.time;
                Thief.StopWalk();
                LeftCollider.leftTouch = false;
                RightCollider.rightTouch = false;
                UpCollider.upTouch = false;
                DownCollider.downTouch = false;
                Application.LoadLevel("Diamond Thief");
            }
            else
            {
                LeftCollider.leftTouch = false;
                RightCollider.rightTouch = false;
                UpCollider.upTouch = false;
                DownCollider.downTouch = false;
                Application.LoadLevel("Select Level");
            }
        }
    }

    void PlayThiefAnim()
    {
        // Removes every tagged board object before the win animation plays; Destroy takes effect
        // at the end of the frame.
        DestroyItems("Block");
        DestroyItems("Boost");
        DestroyItems("Hole");
        DestroyItems("Line");
        DestroyItems("Rock");
        thief.GetComponent<Thief>().enabled = false;
        thief.transform.FindChild("Shadow").GetComponent<Renderer>().enabled = false;
        // Puts the thief at a fixed spot for the win animation and keeps its z.
        thief.transform.position = new Vector3(-2.379115f, 0.230273f, thief.transform.position.z);
        thiefWin.Play("Thief_W");
    }

    void DestroyItems(string tag)
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);
        foreach (GameObject obj in objs)
        {
            Destroy(obj);
        }
    }

    void GetTime()
    {
        // Works in hundredths of a second, so the third field holds hundredths and no field is
        // zero-padded. For example, 65.5 s gives 6550, so hundredths 50 and second 65; the loop
        // turns that into 1 and 5, and the text reads "1:5:50".
        int timeint = (int)(GameManager.usedTime * 100);
        millisecond = (timeint % 100);
        second = timeint / 100;
        while (second >= 60)
        {
            min++;
            second -= 60;
        }
        usedTime.text = min + ":" + second + ":" + millisecond;
    }

    void GetDiamondsNum()
    {
        // Moves at or under bestNum earn 3, at or under midNum earn 2 and anything more earns 1.
        // With bestNum 10 and midNum 14, 12 moves earn 2.
        if (GameManager._gameManager.movedNum <= GameManager._gameManager.bestNum)
        {
            SetDiamondNum(LevelSelect.levelCaseNum, 3);
            StartCoroutine(ShowDiamondsNum(3));
        }
        else if (GameManager._gameManager.movedNum > GameManager._gameManager.bestNum &&
            GameManager._gameManager.movedNum <= GameManager._gameManager.midNum)
        {
            SetDiamondNum(LevelSelect.levelCaseNum, 2);
            StartCoroutine(ShowDiamondsNum(2));
        }
        else
        {
            SetDiamondNum(LevelSelect.levelCaseNum, 1);
            StartCoroutine(ShowDiamondsNum(1));
        }
    }

    /// <summary>
    /// Waits 0.5 s, then reveals each diamond with a scale pop, 0.3 s apart.
    /// </summary>
    IEnumerator ShowDiamondsNum(int n)
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < n; i++)
        {
            diamonds[i].GetComponent<Renderer>().enabled = true;
            iTween.ScaleFrom(diamonds[i], iTween.Hash("scale", Vector3.zero, "time", 0.3f, "easetype", "easeOutBack"));
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// levelNum is 1-based, so level 7 reads "Level6". A missing key reads as 0. The saved score
    /// and the diamond total change only when the new score is higher, and GameManager receives
    /// both the new and the old score.
    /// </summary>
    void SetDiamondNum(int levelNum, int score)
    {
        int prefScore = PlayerPrefs.GetInt("Level" + (levelNum - 1));

        if (prefScore < score)
        {
            PlayerPrefs.SetInt("Level" + (levelNum - 1), score);
            GameManager._gameManager.UpdateDiamondNum(score, prefScore);
        }
        // Runs after the score is saved, so the world unlock check reads DNum as it stands at that
        // point.
        UnLockBigLevel();
        ActiveNextLevel(levelNum);
    }

    void ActiveNextLevel(int levelNum)
    {
        // The key "Level" + levelNum is the next level's 0-based slot. It is written only when the
        // slot is 0 or less, so a score of 1 to 3 already earned there is kept.
        if (PlayerPrefs.GetInt("Level" + (levelNum)) <= 0)
        {
            PlayerPrefs.SetInt("Level" + (levelNum), 0);
        }
    }

    /// <summary>
    /// Worlds 1 to 4 open at 16, 32, 50 and 70 saved diamonds. Each world opened here adds one to
    /// UnLockPNum, and several can open at once: 35 diamonds with neither world 1 nor 2 open
    /// unlocks both and adds 2. The check runs only while SelectControl.levelNum is below 4.
    /// </summary>
    void UnLockBigLevel()
    {
        int dNum = PlayerPrefs.GetInt("DNum");

        if (SelectControl.levelNum < 4)
        {
            if (dNum >= 16 && PlayerPrefs.GetInt("BigLevel1") == 0)
            {
                PlayerPrefs.SetInt("BigLevel1", 1);
                UnLockPNum();
            }
            if (dNum >= 32 && PlayerPrefs.GetInt("BigLevel2") == 0)
            {
                PlayerPrefs.SetInt("BigLevel2", 1);
                UnLockPNum();
            }
            if (dNum >= 50 && PlayerPrefs.GetInt("BigLevel3") == 0)
            {
                PlayerPrefs.SetInt("BigLevel3", 1);
                UnLockPNum();
            }
            if (dNum >= 70 && PlayerPrefs.GetInt("BigLevel4") == 0)
            {
                PlayerPrefs.SetInt("BigLevel4", 1);
                UnLockPNum();
            }
        }
    }

    /// <summary>
    /// Counts worlds unlocked by diamonds; SelectControl opens the pass panel and shows the present
    /// button while this count is above 0.
    /// </summary>
    void UnLockPNum()
    {
        int n = PlayerPrefs.GetInt("UnLockPNum", 0);
        n++;
        PlayerPrefs.SetInt("UnLockPNum", n);
    }
}
