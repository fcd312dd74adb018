/*
 * Runs the world picker. There are five worlds (levelNum 0–4), and each has six level slots kept
 * in one flat array read from PlayerPrefs. Start caches the "Case" objects and the arrow sprites,
 * shows the diamond and key counts, places the marker, loads the saved state, draws the current
 * world and may open a present panel. Arrow clicks step levelNum, GetLevel turns it into a
 * background sprite, and ShowLevelState turns it into the lock, the opened slots and their diamond
 * badges. Popup screens use the static _instance to switch these click handlers off and on and to
 * redraw after they change PlayerPrefs.
 */
using UnityEngine;

public class SelectControl : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start; the unlock popups reach the picker through it, so it must not be used
    /// before Start has run.
    /// </summary>
    public static SelectControl _instance;

    public tk2dTextMesh dNumText;

    public tk2dTextMesh keyNumText;

    public tk2dSprite levelBack;

    public tk2dUIItem left;

    public tk2dUIItem right;
    public tk2dUIItem RightDown;

    public tk2dUIItem payButton;

    public tk2dUIItem lockButton;
    public tk2dUIItem presentButton;

    public GameObject levelDiamond;

    /// <summary>
    /// dNum comes from "DNum" and keyNum from "KeyNum", both reloaded by ShowDiamondKeyNum.
    /// UnLockScreen also decrements keyNum directly before saving it.
    /// </summary>
    public int dNum;
    public int keyNum;

    /// <summary>
    /// One object per level slot of the shown world. ShowLevelState finds the children "Diamond1"
    /// to "Diamond3" and "Cao" by name, so those children must exist.
    /// </summary>
    public GameObject[] caseState;

    /// <summary>
    /// Static, so it keeps its value across scene loads; StartScreenManager.StartGame resets it to
    /// 0.
    /// </summary>
    public static int levelNum;
    public GameObject bigLock;

    public GameObject newPresent;
    public GameObject firstPresent;
    public GameObject passPresent;

    public GameObject buyKeyScreen;

    /// <summary>
    /// Indexed by world minus one, because SetNeedNum skips world 0 and LoadLevels forces world 0
    /// open.
    /// </summary>
    public int[] unlockNums;
    public tk2dTextMesh needDiamondText;


    private int FinlevelNum;

    private GameObject[] cases;

    private tk2dSlicedSprite l;
    private tk2dSlicedSprite r;
    /// <summary>
    /// 1 means the world is open and 0 means it is locked, read from keys "BigLevel0" to
    /// "BigLevel4".
    /// </summary>
    public int[] bigLevelState = new int[5];
    /// <summary>
    /// Index is world * 6 + slot, read from "Level0" to "Level29". -1 (no saved key) keeps the case
    /// sprite; 0 to 3 switch to the Cao sprite and show that many diamonds.
    /// </summary>
    private int[] levelState = new int[6 * 5];


    private void Start()
    {
        _instance = this;
        cases = GameObject.FindGameObjectsWithTag("Case");
        l = left.GetComponentInChildren<tk2dSlicedSprite>();
        r = right.GetComponentInChildren<tk2dSlicedSprite>();
        ShowDiamondKeyNum();


        // GetDPos puts world n at x = 0.5 * (n - 2), so world 0 sits at -1.0 and world 4 at 1.0.
        GetDPos(levelNum);
        SetIcon(levelBack.CurrentSprite.name);


        // Must run before GetLevel, because GetLevel calls ShowLevelState, which reads both state
        // arrays.
        LoadLevels();
        GetLevel();
        // Runs after GetLevel so the case icons use the background GetLevel just chose, e.g.
        // background "11" for world 0.
        SetIcon(levelBack.CurrentSprite.name);
        CallPresents();
        ShakePresent();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackToStart();
        }
    }

    /// <summary>
    /// RightDown is attached here instead of in EnableSelect, so DisableSelect leaves the back
    /// button working while a popup is open.
    /// </summary>
    private void OnEnable()
    {
        EnableSelect();
        RightDown.OnClickUIItem += OnClick;
        EnablelockButton();
    }

    private void OnDisable()
    {
        DisableSelect();
        RightDown.OnClickUIItem -= OnClick;
        DisableLockButton();
    }


    /// <summary>
    /// Popups call DisableSelect when they open and this method when they close. The calls must
    /// stay paired, because a second subscription would make each click run OnClick twice.
    /// </summary>
    public void EnableSelect()
    {
        left.OnClickUIItem += OnClick;
        right.OnClickUIItem += OnClick;
        payButton.OnClickUIItem += OnClick;
        presentButton.OnClickUIItem += OnClick;
    }

    public void DisableSelect()
    {
        left.OnClickUIItem -= OnClick;
        right.OnClickUIItem -= OnClick;
        payButton.OnClickUIItem -= OnClick;
        presentButton.OnClickUIItem -= OnClick;
    }

    public void EnablelockButton()
    {
        // Subscribes only while the current world is locked. The handler is removed first, so
        // calling this twice on a locked world adds it once.
        if (bigLevelState[levelNum] == 0)
        {
            lockButton.OnClickUIItem -= OnClick;
            lockButton.OnClickUIItem += OnClick;
            Debug.Log("EnableLock");
        }
    }

    public void DisableLockButton()
    {
        lockButton.OnClickUIItem -= OnClick;
        Debug.Log("DisableLock");
    }

    /// <summary>
    /// Every button shares this handler, which compares the sender. The checks are separate ifs, so
    /// each one is tested on every click.
    /// </summary>
    private void OnClick(tk2dUIItem item)
    {
        if (item == left || item == right)
        {
            SelectLR(item);
        }
        if (item == RightDown)
        {
            BackToStart();
        }
        if (item == payButton)
        {
            buyKeyScreen.SetActive(true);
            iTween.ScaleTo(buyKeyScreen, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easetype", "easeOutBack"));
        }
        // A lock click is ignored while any present panel or the key shop is showing, so the
        // unlock tip cannot open on top of them.
        if (item == lockButton && !newPresent.activeSelf && !firstPresent.activeSelf && !passPresent.activeSelf && !buyKeyScreen.activeSelf)
        {
            LevelSelect._instance.UnlockBigLevelTip();
            Debug.Log("bigLock");
        }
        if (item == presentButton)
        {
            CallPassPresents();
        }
    }

    /// <summary>
    /// The pressed arrow's sprite is swapped and levelNum is kept within 0 to 4. At either end the
    /// index stays where it is, but the world is still redrawn. The marker tweens in local space to
    /// 0.5 * (levelNum - 2); for example, levelNum 3 gives 0.5.
    /// </summary>
    private void SelectLR(tk2dUIItem LR)
    {
        if (LR == left)
        {
            l.SetSprite("关卡滑条100%");
            if (levelNum != 0)
            {
                levelNum--;
                iTween.MoveTo(levelDiamond, iTween.Hash("x", 0.5f * (levelNum - 2), "time", 0.2f, "islocal",
                    true));
            }
        }
        if (LR == right)
        {
            r.SetSprite("关卡滑条100%");
            if (levelNum != 4)
            {
                levelNum++;
                iTween.MoveTo(levelDiamond, iTween.Hash("x", 0.5f * (levelNum - 2), "time", 0.2f, "islocal",
                    true));
            }
        }
        GetLevel();
        SetIcon(levelBack.CurrentSprite.name);
        // Invoke calls the method by name, so the swapped arrow sprite shows for 0.05 s before
        // Setlr resets both arrows.
        Invoke("Setlr", 0.05f);
    }


    private void BackToStart()
    {
        Application.LoadLevel("Diamond Thief Start");
    }

    /// <summary>
    /// Each cached Case takes its first child tk2dSlicedSprite and sets it to the fixed prefix plus
    /// the given background name.
    /// </summary>
    private void SetIcon(string name)
    {
        foreach (GameObject caseObject in cases)
        {
            tk2dSlicedSprite icon = caseObject.GetComponentInChildren<tk2dSlicedSprite>();
            icon.SetSprite("图标" + name);
        }
    }

    void Setlr()
    {
        l.SetSprite("关卡滑条50%");
        r.SetSprite("关卡滑条50%");
    }


    /// <summary>
    /// Maps levelNum 0 to 4 onto backgrounds "11" to "15"; any other value keeps the current
    /// background. It then passes the number to LevelNumControl and redraws the slots.
    /// </summary>
    private void GetLevel()
    {
        if (levelNum == 0)
        {
            levelBack.SetSprite("11");
        }
        else if (levelNum == 1)
        {
            levelBack.SetSprite("12");
        }
        else if (levelNum == 2)
        {
            levelBack.SetSprite("13");
        }
        else if (levelNum == 3)
        {
            levelBack.SetSprite("14");
        }

        else if (levelNum == 4)
        {
            levelBack.SetSprite("15");
        }
        LevelNumControl._levelnumControl.SetNum(levelNum);
        ShowLevelState();
    }

    private void GetDPos(int n)
    {
        levelDiamond.transform.position = new Vector3(0.5f * (n - 2), levelDiamond.transform.position.y,
            levelDiamond.transform.position.z);
    }

    /// <summary>
    /// Unlock popups call this again after writing PlayerPrefs. World 0 is set to 1 after the read,
    /// so it is open whatever was saved, and missing slot keys default to -1.
    /// </summary>
    public void LoadLevels()
    {
        for (int i = 0; i < bigLevelState.Length; i++)
        {
            bigLevelState[i] = PlayerPrefs.GetInt("BigLevel" + i.ToString(), 0);
        }
        bigLevelState[0] = 1;

        for (int i = 0; i < levelState.Length; i++)
        {
            levelState[i] = PlayerPrefs.GetInt("Level" + i.ToString(), -1);
        }
    }

    /// <summary>
    /// Copies the six entries of one world, e.g. world 2 gives indices 12 to 17. It relies on
    /// levelNum staying within 0 to 4, so the reads stay inside the 30 entries.
    /// </summary>
    private int[] GetLevelState(int bigNum)
    {
        int[] num = new int[6];
        int n = 0;
        for (int i = bigNum * 6; i < (bigNum + 1) * 6; i++)
        {
            num[n] = levelState[i];
            n++;
        }
        return num;
    }


    /// <summary>
    /// For a locked world this shows the big lock, attaches the lock handler, shows the diamond
    /// requirement and draws every slot as a case with no diamonds. For an open world it detaches
    /// the lock handler and draws each slot from its saved value. caseState[j] pairs with
    /// levelStateNum[j], which has six entries.
    /// </summary>
    public void ShowLevelState()
    {
        int[] levelStateNum = GetLevelState(levelNum);
        GameObject[] diamonds = new GameObject[3];

        if (bigLevelState[levelNum] == 0)
        {
            bigLock.SetActive(true);
            EnablelockButton();
            SetNeedNum(levelNum);

            for (int j = 0; j < caseState.Length; j++)
            {
                for (int n = 0; n < diamonds.Length; n++)
                {
                    diamonds[n] = caseState[j].transform.FindChild("Diamond" + (n + 1)).gameObject;
                    diamonds[n].SetActive(false);
                }

                caseState[j].GetComponent<Renderer>().enabled = true;
                caseState[j].transform.FindChild("Cao").gameObject.GetComponent<Renderer>().enabled = false;
            }
        }
        else
        {
            DisableLockButton();
            bigLock.SetActive(false);
            for (int j = 0; j < caseState.Length; j++)
            {
                for (int n = 0; n < diamonds.Length; n++)
                {
                    // Every badge is hidden first, so a slot that earned fewer diamonds does not
                    // keep badges from the previously shown world.
                    diamonds[n] = caseState[j].transform.FindChild("Diamond" + (n + 1)).gameObject;
                    diamonds[n].SetActive(false);
                }
                if (levelStateNum[j] == -1)
                {
                    caseState[j].GetComponent<Renderer>().enabled = true;
                    caseState[j].transform.FindChild("Cao").gameObject.GetComponent<Renderer>().enabled = false;
                }
                else
                {
                    caseState[j].GetComponent<Renderer>().enabled = false;
                    caseState[j].transform.FindChild("Cao").gameObject.GetComponent<Renderer>().enabled = true;
                    // For example, a saved 2 shows Diamond1 and Diamond2 and leaves Diamond3
                    // hidden.
                    if (levelStateNum[j] == 1)
                    {
                        diamonds[0].SetActive(true);
                    }

                    else if (levelStateNum[j] == 2)
                    {
                        diamonds[0].SetActive(true);
                        diamonds[1].SetActive(true);
                    }
                    else if (levelStateNum[j] == 3)
                    {
                        diamonds[0].SetActive(true);
                        diamonds[1].SetActive(true);
                        diamonds[2].SetActive(true);
                    }
                }
            }

            // Slot 0 of an open world is always drawn with Cao, even when its saved entry is -1.
            caseState[0].GetComponent<Renderer>().enabled = false;
            caseState[0].transform.FindChild("Cao").gameObject.GetComponent<Renderer>().enabled = true;
        }
    }

    /// <summary>
    /// Overwrites the in-memory counts with the saved ones; the unlock popups call it after they
    /// write new values.
    /// </summary>
    public void ShowDiamondKeyNum()
    {
        dNum = PlayerPrefs.GetInt("DNum", 0);
        keyNum = PlayerPrefs.GetInt("KeyNum", 0);
        dNumText.text = dNum + "";
        keyNumText.text = keyNum + "";
    }

    /// <summary>
    /// PresentNum 0 opens newPresent, 1 opens firstPresent and 2 goes through CallPassPresents; any
    /// other value opens nothing. Each panel first disables the level cases through LevelSelect and
    /// scales in over 0.2 s.
    /// </summary>
    private void CallPresents()
    {
        int presentNum = PlayerPrefs.GetInt("PresentNum", 0);
        if (presentNum == 0)
        {
            LevelSelect._instance.DisableCase();
            newPresent.SetActive(true);
            iTween.ScaleTo(newPresent, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easetype", "easeOutBack"));
        }
        else if (presentNum == 1)
        {
            LevelSelect._instance.DisableCase();
            firstPresent.SetActive(true);
            iTween.ScaleTo(firstPresent, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easetype", "easeOutBack"));
        }
        else if (presentNum == 2)
        {
            CallPassPresents();
        }
    }

    /// <summary>
    /// Opens only when UnLockPNum is above 0. WinLevel raises that count once for each world it
    /// unlocks automatically.
    /// </summary>
    public void CallPassPresents()
    {
        int unlockP = PlayerPrefs.GetInt("UnLockPNum", 0);
        if (unlockP > 0)
        {
            LevelSelect._instance.DisableCase();
            passPresent.SetActive(true);
            iTween.ScaleTo(passPresent, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easetype", "easeOutBack"));
        }
    }

    private void SetNeedNum(int bigLevelNum)
    {
        // For example, dNum 20 and unlockNums[1] = 32 show "20/32" for world 2.
        if (bigLevelNum > 0)
            needDiamondText.text = dNum + "/" + unlockNums[bigLevelNum - 1];
    }

    /// <summary>
    /// The button is hidden when there is no pass unlock, but the shake is still set up: a looping
    /// z rotation of 20 over 1.5 s after a 1.5 s delay.
    /// </summary>
    private void ShakePresent()
    {
        if (PlayerPrefs.GetInt("UnLockPNum", 0) <= 0)
        {
            presentButton.gameObject.SetActive(false);
        }
        iTween.ShakeRotation(presentButton.gameObject,
            iTween.Hash("z", 20f, "time", 1.5f, "delay", 1.5f, "looptype", "loop", "oncomplete", "ResetPresentPos",
                "oncompletetarget", gameObject));
    }

    /// <summary>
    /// iTween calls this by name through "oncomplete", so renaming it breaks the callback. It
    /// zeroes the rotation the shake leaves behind.
    /// </summary>
    private void ResetPresentPos()
    {
        presentButton.gameObject.transform.eulerAngles = Vector3.zero;
    }
}
