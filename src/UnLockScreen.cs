/*
 * Asks whether to spend one key to open a single level slot. selectedLevel is 1-based and comes
 * from LevelSelect.levelCaseNum. Yes with zero keys opens the key shop instead; otherwise it
 * writes 0 for the slot, redraws the picker and scales out. CloseThis re-enables the level cases
 * and the picker once the scale-out ends.
 */
using System.Collections;
using UnityEngine;

public class UnLockScreen : MonoBehaviour
{
    public tk2dUIItem yes_B;
    public tk2dUIItem no_B;
    public tk2dTextMesh words;
    public tk2dTextMesh keyNumText;
    public tk2dSlicedSprite YesImage;
    public GameObject buyKeyScreen;

    private int selectedLevel;

    private void Start()
    {
        keyNumText.text = "X " + SelectControl._instance.keyNum;
    }

    private void Update() { }

    private void OnEnable()
    {
        yes_B.OnClickUIItem += OnClick;
        no_B.OnClickUIItem += OnClick;

        selectedLevel = LevelSelect.levelCaseNum;
        keyNumText.text = "X " + SelectControl._instance.keyNum;
        ShowWords();
        // The picker's buttons stay off until CloseThis or BuyKeys turns them back on.
        SelectControl._instance.DisableSelect();
    }

    private void OnDisable()
    {
        yes_B.OnClickUIItem -= OnClick;
        no_B.OnClickUIItem -= OnClick;
    }

    private void OnClick(tk2dUIItem item)
    {
        if (yes_B == item)
        {
            ClickYes();
        }
        else if (no_B == item)
        {
            ClickNo();
        }
    }

    void ClickYes()
    {
        // Only zero is checked, because a level costs one key.
        if (SelectControl._instance.keyNum == 0)
        {
            StartCoroutine(BuyKeys());
        }
        else
        {
            UnLockLevel();
        }
    }

    void ClickNo()
    {
        iTween.ScaleTo(gameObject,
            iTween.Hash("scale", Vector3.zero, "time", 0.2f, "easetype", "easeInBack", "oncomplete", "CloseThis",
                "oncompletetarget", gameObject));
    }

    /// <summary>
    /// iTween calls this by name when the scale-out started by ClickNo ends.
    /// </summary>
    void CloseThis()
    {
        LevelSelect._instance.EnableCase();
        SelectControl._instance.EnableSelect();
        gameObject.SetActive(false);
    }

    void ShowWords()
    {
        if (SelectControl._instance.keyNum == 0)
        {
            words.text = "钥匙不足\n获得更多钥匙?";
            YesImage.SetSprite("购买");
        }
        else
        {
            words.text = "使用1把钥匙解锁关卡 ?";
            YesImage.SetSprite("使用");
        }
        keyNumText.text = "X " + SelectControl._instance.keyNum;
    }

    /// <summary>
    /// The picker is re-enabled before the shop opens, after the 0.2 s shrink has finished.
    /// </summary>
    IEnumerator BuyKeys()
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "easetype", "easeInBack"));
        yield return new WaitForSeconds(0.2f);
        SelectControl._instance.EnableSelect();
        buyKeyScreen.SetActive(true);
        iTween.ScaleTo(buyKeyScreen, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easetype", "easeOutBack"));
        gameObject.SetActive(false);
    }

    void UnLockLevel()
    {
        // Level numbers are 1-based: level 7 writes "Level6", which is world 1, slot 0, in the
        // six-per-world layout. A value of 0 draws the slot as opened with no diamonds.
        PlayerPrefs.SetInt("Level" + (selectedLevel - 1), 0);
        // Decrements SelectControl's count and saves it, so the ShowDiamondKeyNum call that
        // follows reads back the same number.
        SelectControl._instance.keyNum--;
        PlayerPrefs.SetInt("KeyNum", SelectControl._instance.keyNum);
        SelectControl._instance.ShowDiamondKeyNum();
        SelectControl._instance.LoadLevels();
        SelectControl._instance.ShowLevelState();
        // Reuses the No path to scale out, so closing also goes through CloseThis.
        ClickNo();
    }
}
