using UnityEngine;

/// <summary>
/// While enabled, moves its object towards the target; it starts disabled.
/// </summary>
public class MoveTowardsTarget : MonoBehaviour
{
    public Transform _target;
    public float _speed;
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, _target.position, _speed * Time.deltaTime);
    }
}
