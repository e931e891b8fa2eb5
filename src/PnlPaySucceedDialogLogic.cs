/*
 * Runs the dialog shown after a purchase. On start it hides the main canvas. The shop calls
 * ShowAward right after creating the dialog, which reveals the matching item row and writes the
 * count into it. The OK button destroys the dialog and shows the main canvas again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PnlPaySucceedDialogLogic : UILogicBase
{
    public GameObject ItemHeart;
    public GameObject ItemWeapon;
    public GameObject ItemBullet;

    public Button BtnOK;

	void Start () 
    {
        Init();
        InitBtnOk();
	}

    private void Init()
    {
        UIManager.self.GetMainCanvasObj().SetActive(false);
    }

    private void InitBtnOk()
    {
        BtnOK.onClick.AddListener(OnClickBtnOK);
    }

    void OnClickBtnOK()
    {
        UIManager.self.DestoryUILogic(UILogicGlobalEnum.PnlPaySucceedDialogLogic);
        UIManager.self.GetMainCanvasObj().SetActive(true);
        
        Audio.playClick();
    }

    /// <summary>
    /// awardType must be heart, weapon or bullet; for any other value itemGameObj stays null and
    /// the Find call throws. The chosen item needs a child named TextC_ItemValue that carries a
    /// Text.
    /// </summary>
    public void ShowAward(AwardType awardType, int awardNum)
    {
        GameObject itemGameObj = null;

        if (awardType == AwardType.heart)
        {
            ItemHeart.SetActive(true);
            itemGameObj = ItemHeart;
        }
        if (awardType == AwardType.weapon)
        {
            ItemWeapon.SetActive(true);
            itemGameObj = ItemWeapon;
        }
        if (awardType == AwardType.bullet)
        {
            ItemBullet.SetActive(true);
            itemGameObj = ItemBullet;
        }
       
        Transform tf = itemGameObj.transform.Find("TextC_ItemValue");
        Text text = tf.GetComponent<Text>();
        text.text = awardNum.ToString();
    }

}
