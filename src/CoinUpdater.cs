/*
 * Keeps one static, fixed-size array of coins and a hidden GameObject whose Update calls OnUpdate
 * on each registered coin every frame. Add lazily runs Init, and Init allocates the array through
 * Clean.
 */
using UnityEngine;

[System.Serializable]
public class CoinUpdater : MonoBehaviour
{
    /// <summary>
    /// Non-null means Init has run; Init and Clean both test this.
    /// </summary>
    public static GameObject updater;
    public static Coin[]   updateList;

    public static int index;

    public static void Init()
    {
        if (updater != null) return;

        updater = new GameObject();
        updater.name = "zzz_CoinUpdater";
        updater.AddComponent(typeof(CoinUpdater));

        // Clean is skipped while updater is null, so it runs after the object is created.
        Clean();
    }

    public static void Clean()
    {
        if (updater == null) return;

        index = 0;
        // Fresh array of 200 slots; earlier registrations are dropped and index restarts at 0.
        updateList = new Coin[200];
    }

    public static void Add(Coin coin)
    {
        if (updater == null) Init();
        
        updateList[index] = coin;
        ++index;
    }

    public virtual void Update()
    {
        // Empty slots are skipped, so only the first index entries are called.
        foreach (Coin coin in updateList)
        {
            if (coin != null) coin.OnUpdate();
        }
    }
}
