/*
 * Exposes a static StoreManager reference that any code can read, but only the class itself can
 * assign.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.Security.Cryptography;


public class StoreManager : MonoBehaviour
{
    public static StoreManager Instance { get; private set; }
}
