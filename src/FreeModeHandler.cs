/*
 * A script that holds only a GTimer reference and has no behaviour of its own.
 */
using UnityEngine;

public class FreeModeHandler : MonoBehaviour
{
    public GTimer _gtimer;
}
