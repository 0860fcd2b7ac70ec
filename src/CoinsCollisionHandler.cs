/*
 * Tracks ten collectible coins saved in PlayerPrefs. On start, a coin hides itself and its map
 * marker if it is saved as collected; on player contact it hides, saves itself as collected, pays
 * gold once and refreshes the header. When the shared count reaches ten, it shows an ad and the
 * success dialog, stops the free mode timer and clears all ten saved statuses.
 */
using UnityEngine;

public class CoinsCollisionHandler : MonoBehaviour
{

    public GameObject _mapPoint;
    public GamePlayHeaderHandler _GamePlayHeaderHandler;
    public GameObject _successDialog;
    public FreeModeHandler _FreeModeHandler;
    public int currentCoin;
    public static int totalCoins = 0;
    // Start is called before the first frame update
    void Start()
    {
        // Seeds keys CoinStatus1 to CoinStatus10 with 0 when absent, so currentCoin should be 1 to
        // 10 to match a saved key. Coins saved as collected count towards the ten.
        totalCoins = 0;
        for (int i = 0; i <10; i++)
        {
            string coinStatus = "CoinStatus" + (i + 1);
            Debug.Log(coinStatus);
            if (!PlayerPrefs.HasKey(coinStatus))
            {
                PlayerPrefs.SetInt(coinStatus, 0);
                PlayerPrefs.Save();
            }
            // Every instance resets and recounts from the same keys, so the total ends as the
            // saved collected count whatever order Start runs in, for example 7 when seven keys
            // hold 1.
            totalCoins = totalCoins + PlayerPrefs.GetInt(coinStatus);
        }

       int savedStatus =  PlayerPrefs.GetInt("CoinStatus" + currentCoin);
        Debug.Log("OuterLoop" + savedStatus);
        if (savedStatus == 1)
        {
            gameObject.SetActive(false);
            _mapPoint.SetActive(false);
        }
    }


    public void OnTriggerEnter(Collider colinfo)
    {
        if (colinfo.tag == "Player")
        {
            SoundsManager.Instance.PlaySound(SoundsManager.GameSounds.AddCoin_SFX);
            gameObject.SetActive(false);
            _mapPoint.SetActive(false);

            string coinStatus = "CoinStatus" + currentCoin;
            int savedStatus = PlayerPrefs.GetInt(coinStatus);
            // The 100 gold is paid only while the saved status is still 0, so a coin already saved
            // as collected pays nothing.
            if (savedStatus == 0)
            {
                PlayerPrefs.SetInt("CoinStatus" + currentCoin, 1);
                PlayerPrefs.Save();
                StocksManager.Instance.UpdateGold(100, true);
                Debug.Log("StocksManager.Instance.UpdateGold (100, true);");
                _GamePlayHeaderHandler.UpdateGoldOnHeader();
            }
              // totalCoins is static, so it counts collected coins across all coin instances.
              totalCoins = totalCoins + 1;
              // With 7 counted in Start, three more pickups reach 10.
              if(totalCoins == 10)
              {
                ConsoliGSSUtills.showAd(2);
                  _successDialog.SetActive(true);
               _FreeModeHandler._gtimer.TimerEnabled = false;
                
                                // Setting all ten keys to 0 marks every coin as uncollected for
                                // the next Start.
                                for (int i = 0; i < 10; i++)
                                {
                                    string coinStatus1 = "CoinStatus" + (i + 1);
                                    PlayerPrefs.SetInt(coinStatus1, 0);
                                    PlayerPrefs.Save();
                                }

              }
        }

    }
}
