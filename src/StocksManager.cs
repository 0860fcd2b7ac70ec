using UnityEngine;

public class StocksManager : MonoBehaviour
{
    public static StocksManager Instance;
    void Awake()
    {
        Instance = this;
    }
    public int GetGold()
    {
        return PlayerPrefs.GetInt("gold");
    }
    /// <summary>
    /// Adds the amount when add is true, else takes it away; the gold is saved at once.
    /// </summary>
    public void UpdateGold(int amount, bool add)
    {
        PlayerPrefs.SetInt("gold", add ? GetGold() + amount : GetGold() - amount);
        PlayerPrefs.Save();
    }
}
