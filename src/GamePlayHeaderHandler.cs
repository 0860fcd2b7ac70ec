/*
 * Fills the in-game header: on Start it turns on one enemy health bar per enemy counted by
 * GamePlayHandler.GetEnemies and shows the player's gold. That count depends on GamePlayHandler
 * having read the level in its OnEnable, which Unity runs before Start. The other methods only
 * show or hide the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayHeaderHandler : MonoBehaviour
{
    public Text _coinsText;
    public Text _cashText;
    public Text _currentLvlText;
    public GamePlayHandler _GamePlayHandler;
    public GameObject _gamePlayBar;
    public GameObject[] _enemiesHealthBar;
    // Use this for initialization

    void Start()
    {
        for (int i = 0; i < _GamePlayHandler.GetEnemies(); i++)
        {
            _enemiesHealthBar[i].SetActive(true);
        }
        UpdateGoldOnHeader();

    }
    public void EnableGamePlayBar(bool status)
    {
        _gamePlayBar.SetActive (status);
    }
    public void UpdateGoldOnHeader()
    {
        _coinsText.text = StocksManager.Instance.GetGold ().ToString ();
    }
    public void EnableGamePlayHeaderHandler(bool status)
    {
        _gamePlayBar.SetActive(status);
    }
}
