using UnityEngine;

public class LevelSelectionHandler : MonoBehaviour
{
    /// <summary>
    /// Slot N is level N+1, so finishing level 10 writes slot 10.
    /// </summary>
    public static int[] isLevelUnlock = new int[11];
    /// <summary>
    /// Set while a level is being chosen, so the unlock label shows level coins.
    /// </summary>
    public static bool lvlSlecVideo;
}
