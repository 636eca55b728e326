using UnityEngine;

/// <summary>
/// Sits on every bullet, blast and thrown gadget. The shooter (Shoot, Gadget, MovementGadget) fills
/// it at spawn, so hits can credit the shooter by name, reach its object and its Shoot (hit marker),
/// and know the combo, survival, railgun charge and akimbo state of the shot.
/// </summary>
public class BulletName : MonoBehaviour
{
    public string Name;
    public GameObject playerobject;
    public Shoot shootscript;
    public bool combo;
    public bool survival;
    public float chargetime;
    public bool Akimbo;
}
