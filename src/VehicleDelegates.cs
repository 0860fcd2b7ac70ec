using UnityEngine;

/*
 * This script is used to implement delegates.
 */
public class VehicleDelegates : MonoBehaviour //Instantiate Delegates
{
    // Singleton
    static VehicleDelegates instance;
    public static VehicleDelegates Instance
    {
        get
        {
            if (instance == null) {
                // Lazy lookup by scene search; stays null if no VehicleDelegates is in the loaded
                // scene, and repeats the search on each access while null.
                instance = FindObjectOfType<VehicleDelegates>();
            } return instance;
        }
    }



    // ------------------- Delegate Methods -------------------
    // Set the vehicle to player's (Player Selected)
    public delegate void SetVehicle();
    /// <summary>
    /// Public delegate field, so any script can overwrite or clear every subscriber with plain
    /// assignment; invoking it with no subscribers throws.
    /// </summary>
    public SetVehicle SetTheVehicle;

    // Successfully set the vehicle
    public delegate void VehicleSet(GameObject vehicleGO);
    public VehicleSet VehicleHasSet;

    // Play cut scene with a given type
    public delegate void CutScene(string type, bool isEnter);
    /// <summary>
    /// Arguments are a cut scene type string and whether it is the entry scene.
    /// </summary>
    public CutScene PlayCutScene;

    // Add new traffic car
    public delegate void InitOtherVehicle();
    public InitOtherVehicle InitiateOtherVehicle;

    // Hit by a car
    public delegate void HitByCar();
    public HitByCar CarHit;

    // Show or hide "Next Destination" dot
    public delegate void DestionationDotVisible(bool flag);
    public DestionationDotVisible DestionationVisible;
}
