/*
 * Looks up prices from the saved choices, counting from 1, so level 3 reads _levelsUnlockCoins[2].
 * Awake publishes the instance for static access.
 */
using UnityEngine;

public class StoreHandler : MonoBehaviour
{
    public static StoreHandler Instance;
    public int[] _levelsUnlockCoins;
    public int[] _vehiclesPrice;
    void Awake()
    {
        Instance = this;
    }
    public int GetSelectedLevel()
    {
        return PlayerPrefsHandler.GetCurrentLevel();
    }
    public int GetSelectedVehicle()
    {
        return PlayerPrefsHandler.GetCurrentVehicle();
    }
    public int GetCoinsLvl()
    {
        return _levelsUnlockCoins[GetSelectedLevel() - 1];
    }
    public int GetCoins()
    {
        return _vehiclesPrice[GetSelectedVehicle() - 1];
    }
}
