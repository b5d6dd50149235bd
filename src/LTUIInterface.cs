using UnityEngine;

/// <summary>
/// The UI's handle on the game, and the game's calls on the UI.
/// </summary>
public class LTUIInterface : MonoBehaviour
{
    public static LTUIInterface instance;

    public UIInterface gameInterface;
    public bool IsRoleTakeWeapon = false;
    public bool IsShowPushChest = false;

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
        throw new System.NotImplementedException();
    }

    public void ShowMonsterRewardAni(int itemId, int num, Vector3 position)
    {
        throw new System.NotImplementedException();
    }

    public void SetCrossPosition(Vector3 position, bool isShow, bool isLock)
    {
        throw new System.NotImplementedException();
    }

    public void ShowBulletDamage(int damage, Vector3 position, bool isCrit, Transform target)
    {
        throw new System.NotImplementedException();
    }

    public void BuyMonsterModelCoin()
    {
        throw new System.NotImplementedException();
    }

    public void AddCoinUseInDaLuanDou(int num)
    {
        throw new System.NotImplementedException();
    }

    public void HideAllSkillBtn()
    {
        throw new System.NotImplementedException();
    }

    public void GenerateChest(Vector3 position)
    {
        throw new System.NotImplementedException();
    }

    public void GetPushChest()
    {
        throw new System.NotImplementedException();
    }
}
