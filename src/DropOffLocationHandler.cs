/*
 * Shows the drop-off map marker and camera for the current level. Level 1 uses map 0 and level 5
 * uses map 1. The camera array is indexed by level minus one, so it needs an entry at that
 * position for every level that calls it.
 */
using UnityEngine;

public class DropOffLocationHandler : MonoBehaviour
{
    public GameObject[] _dropOffLocationCamera;
    public GameObject[] _dropOffMap;
    int curntlvl,crntmap;
    // Use this for initialization
    void Start()
    {
        curntlvl = PlayerPrefsHandler.GetCurrentLevel();
        if (curntlvl == 1) 
        {
            crntmap = 0;
        } else if (curntlvl == 5) 
        {
            crntmap = 1;
        }
    }
    public void EnableDropOffMap(bool status)
    {
        _dropOffMap[crntmap].SetActive(status);
    }
    public void EnableDropOffCamera(bool status)
    {
        _dropOffLocationCamera[curntlvl-1].SetActive(status);
        
    }
}
