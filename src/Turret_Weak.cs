using UnityEngine;

/// <summary>
/// The turret's weak point, on its collider named Turret_core: a splash blast there destroys the
/// whole turret at once.
/// </summary>
public class Turret_Weak : MonoBehaviour
{
    public void Die()
    {
        transform.root.GetComponent<Turret_Core>().Die();
    }
}
