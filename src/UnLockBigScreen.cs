/*
 * Asks whether to unlock a locked world. On opening it reads the saved key count, captures the
 * world index, sets the prompt and disables the picker's buttons and lock handler. Yes spends five
 * keys to unlock the world or, with fewer than five, opens the key shop instead. No reattaches the
 * picker's handlers and scales the popup out.
 */
using System.Collections;
using UnityEngine;

public class UnLockBigScreen : MonoBehaviour
{
    public tk2dUIItem yes_B;
    public tk2dUIItem no_B;
    public tk2dTextMesh words;
    public tk2dTextMesh keyNumText;
    public GameObject buyKeyScreen;
    public tk2dSlicedSprite YesImage;

    private int keyNum;
    private int levelNum;

    private void Start() { }

    private void Update() { }

    private void OnEnable()
    {
        yes_B.OnClickUIItem += OnClick;
        no_B.OnClickUIItem += OnClick;

        // UnLock spends this saved copy, while ShowWords reads SelectControl's in-memory count.
        keyNum = PlayerPrefs.GetInt("KeyNum");

        // Captured when the popup opens, so UnLock writes the flag for the world that was on
        // screen at that moment.
        levelNum = SelectControl.levelNum;
        ShowWords();
        SelectControl._instance.DisableSelect();
        SelectControl._instance.DisableLockButton();
    }

    private void OnDisable()
    {
        yes_B.OnClickUIItem -= OnClick;
        no_B.OnClickUIItem -= OnClick;
    }

    private void OnClick(tk2dUIItem item)
    {
        if (item == yes_B)
        {
            ClickYes();
        }
        else if (item == no_B)
        {
            ClickNo();
        }
    }

    void ShowWords()
    {
        // The threshold matches the five keys UnLock spends: 4 keys show the buy prompt and 5 show
        // the use prompt.
        if (SelectControl._instance.keyNum < 5)
        {
            words.text = "宝石不足\n获得更多钥匙?";
            YesImage.SetSprite("购买");
        }
        else
        {
            words.text = "宝石不足\n使用5把钥匙解锁?";
            YesImage.SetSprite("使用");
        }

        keyNumText.text = "X " + SelectControl._instance.keyNum;
    }


    void ClickYes()
    {
        if (keyNum < 5)
        {
            StartCoroutine(BuyKeys());
        }
        else
        {
            UnLock();
        }
    }

    void ClickNo()
    {
        SelectControl._instance.EnableSelect();
        SelectControl._instance.EnablelockButton();
        iTween.ScaleTo(gameObject,
            iTween.Hash("scale", Vector3.zero, "time", 0.2f, "easetype", "easeInBack", "oncomplete", "CloseThis",
                "oncompletetarget", gameObject));
    }

    /// <summary>
    /// iTween calls this by name as the "oncomplete" target when the scale-out ends.
    /// </summary>
    void CloseThis()
    {
        LevelSelect._instance.EnableCase();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shrinks over 0.2 s and waits the same 0.2 s so the shrink finishes before the shop scales in
    /// and this popup is deactivated.
    /// </summary>
    IEnumerator BuyKeys()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "easetype", "easeInBack"));
        yield return new WaitForSeconds(0.2f);
        buyKeyScreen.SetActive(true);
        iTween.ScaleTo(buyKeyScreen, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easetype", "easeOutBack"));
        gameObject.SetActive(false);
    }

    /// <summary>
    /// For example, 7 keys become 2. LoadLevels runs before ShowLevelState so the redraw sees the
    /// new flag, and that redraw detaches the lock handler because the world is now open.
    /// CallPassPresents may then open the pass panel.
    /// </summary>
    void UnLock()
    {
        PlayerPrefs.SetInt("BigLevel" + levelNum, 1);
        keyNum -= 5;
        PlayerPrefs.SetInt("KeyNum", keyNum);
        SelectControl._instance.ShowDiamondKeyNum();
        SelectControl._instance.LoadLevels();
        SelectControl._instance.ShowLevelState();
        SelectControl._instance.EnableSelect();
        SelectControl._instance.CallPassPresents();
        iTween.ScaleTo(gameObject,
            iTween.Hash("scale", Vector3.zero, "time", 0.2f, "easetype", "easeInBack", "oncomplete", "CloseThis",
                "oncompletetarget", gameObject));
    }
}
