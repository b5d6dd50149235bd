using UnityEngine;

/// <summary>
/// The UI's handle on the game (the registered UIInterface) and the game's calls on the UI; the
/// UI keeps what the game shows it.
/// </summary>
public class LTUIInterface : MonoBehaviour
{
    public static LTUIInterface instance;

    public UIInterface gameInterface;
    public bool IsRoleTakeWeapon = false;
    public bool IsShowPushChest = false;

    [HideInInspector]
    public bool isGameEnd, isWin, isSkillBtnHidden, isCrossShown, isCrossLoading;
    [HideInInspector]
    public int endScore, coinUseInDaLuanDou, chestCount, pushChestCount, lastBulletDamage;
    [HideInInspector]
    public Vector3 crossPosition;

    void Awake()
    {
        instance = this;
    }

    public void RegisterGameInterface(UIInterface gameInterface)
    {
        this.gameInterface = gameInterface;
    }

    public void OnGameEnd(bool isWin, int score)
    {
        isGameEnd = true;
        this.isWin = isWin;
        endScore = score;
        Debug.Log("OnGameEnd win:" + isWin + " score:" + score);
    }

    /// <summary>
    /// The reward flies to the UI and the items are the player's.
    /// </summary>
    public void ShowMonsterRewardAni(int itemId, int num, Vector3 position)
    {
        ItemManager.instance.AddItem(itemId, num);
        Debug.Log("Reward item " + itemId + " x" + num);
    }

    public void SetCrossPosition(Vector3 position, bool isLoading, bool isShow)
    {
        crossPosition = position;
        isCrossLoading = isLoading;
        isCrossShown = isShow;
    }

    public void ShowBulletDamage(int damage, Vector3 position, bool isCrit, Transform target)
    {
        lastBulletDamage = damage;
    }

    /// <summary>
    /// Opens the purchase panel; buying is the store's part, so nothing is granted here.
    /// </summary>
    public void BuyMonsterModelCoin()
    {
        if (UIManager.instance != null)
            UIManager.instance.ShowPanel("BuyMonsterModelCoinPanel");
    }

    public void AddCoinUseInDaLuanDou(int num)
    {
        coinUseInDaLuanDou += num;
    }

    public void HideAllSkillBtn()
    {
        isSkillBtnHidden = true;
    }

    public void GenerateChest(Vector3 position)
    {
        chestCount++;
    }

    public void GetPushChest()
    {
        pushChestCount++;
    }
}
