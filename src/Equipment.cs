/*
 * Keeps a networked player's loadout of up to five weapon names and one gadget name, and turns the
 * chosen name into a (set, gear) pair that weponeq uses to enable one gun, melee, throwable or
 * movement component. Scroll and number-key input pick a slot in weaponlist, WeaponEQ maps its
 * name to a pair, and Cmdweaponeq relays it through the server so Rpcweaponeq runs weponeq on
 * every client's copy of the player. oldweapon and oldweaponset remember the last pair, so
 * sprinting can holster with gunoff and the pair can be equipped again afterwards. When Weapon1
 * and Weapon2 are both sidearms (smg, silencedpistol or needler), secondaryequip reaches 2 and
 * Akimbocheck merges the first two slots into one "Akimbo" slot. Pickups replace a slot on all
 * clients through Cmdpickup and Rpcpickup, and Update does nothing until StartforReal runs six
 * seconds after Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Equipment : NetworkBehaviour {

    //Manage all weapons and gadgets here

    public Shoot shootieshoot;
    public MovementGadget movegadget;
    public Gadget gogogadget;
    public Melee swordiesword;
    /// <summary>
    /// Selected slot as a 1-based index into weaponlist; the input handlers always read
    /// weaponlist[WeaponNumber - 1].
    /// </summary>
    public int WeaponNumber = 1;
    public int WeaponSwitch = 1;
    public List<MonoBehaviour> Gearset;
    public int size = 1;
    public int Weps;
    /// <summary>
    /// Gear number of the last pair chosen by WeaponEQ. Together with oldweaponset it lets sprint
    /// recovery and the Unequip button equip that pair again.
    /// </summary>
    public int oldweapon;
    public int oldweaponset;
    /// <summary>
    /// Set by weponeq to a different number for each weapon, for example rifle 1, shotgun 2,
    /// railgun 3, smg 4, ninjato 13. Left-hand akimbo gears and gadgets do not change it.
    /// </summary>
    public int weaponindex;
    /// <summary>
    /// Starts at 1 and rises to 2 only when Weapon1 and Weapon2 are both sidearm names; Akimbocheck
    /// switches to the akimbo layout while it is 2. Equipping a primary sets it back to 1, and a
    /// sidearm pickup into slot 2 sets it to 0.
    /// </summary>
    public int secondaryequip = 1;
    /// <summary>
    /// The set 1 akimbo gear (5, 6 or 7) used for the Weapon1 copy under Akimbo, with its set in
    /// Akimbooldweaponset. Update uses it to restore the left hand after a sprint.
    /// </summary>
    public int Akimbooldweapon;
    public int Akimbooldweaponset;
    /// <summary>
    /// Slot names in order: five entries taken from Weapon1 to Weapon5, or four when Akimbocheck
    /// puts a single "Akimbo" entry in place of the first two.
    /// </summary>
    public List<string> weaponlist;
    /// <summary>
    /// Name passed between methods: the input handlers, the initialization loops and Rpcpickup set
    /// it, then WeaponEQ or Initializeweapons reads it.
    /// </summary>
    public string equippedweapon;
    public string Weapon1;
    public string Weapon2;
    public string Weapon3;
    public string Weapon4;
    public string Weapon5;
    public string Gadget;
    /// <summary>
    /// Set by Akimbocheck from Weapon1 and Weapon2 when the akimbo layout is built.
    /// </summary>
    public string akimboL;
    public string akimboR;
    public bool Shotguneq;
    public ParticleSystem equipflash;
    public ParticleSystem primary;
    public ParticleSystem sidearm;
    public ParticleSystem gadget;
    public ParticleSystem gear;
    public LayerMask layerMask;
    public GameControl playerloadout;
    /// <summary>
    /// Makes the loadout read in Update happen only once on this instance.
    /// </summary>
    public bool initialized;
    public Player_Controller playercontroller;
    /// <summary>
    /// Must be true for WeaponEQ to do anything; each name WeaponEQ recognises clears it, so every
    /// caller sets it right before the call.
    /// </summary>
    public bool wepswitch;
    public bool unarmedequip;
    public bool secondaryequipped;
    /// <summary>
    /// Parent objects searched with GetComponentInChildren for each weapon script; movement gadgets
    /// are looked up from Guns' grandparent instead.
    /// </summary>
    public GameObject Akimbo;
    public GameObject Guns;
    public GameObject Melee;
    public CameraSwitch camswitch;
    public Soldier_Animator soldier;
    public Status stat;
    /// <summary>
    /// Stays false until StartforReal runs, and Update returns early while it is false.
    /// </summary>
    bool started;
    /// <summary>
    /// Makes Rpcinitializeeq run its body only once per instance, even if the Rpc arrives again.
    /// </summary>
    bool initializegear;

	// Use this for initialization
	void Start () {

        // Setup is delayed by six seconds. Until then started is false and Update handles no input
        // and reads no loadout.
        Invoke("StartforReal", 6);

    }

    /// <summary>
    /// Runs once after the delay. Every copy sets started, but only the owning client goes on to
    /// set its mask and controller.
    /// </summary>
    void StartforReal()
    {
        started = true;

        // Remote copies of the player stop here, so their layerMask and playercontroller are left
        // as they were.
        if (!isLocalPlayer)
        {
            return;
        }

        // Each line clears one bit with AND-NOT and leaves every other layer bit unchanged;
        // clearing an already clear bit has no effect. For example, the bit for layer 10 has the
        // value 1 << 10 = 1024.
        layerMask &= ~(1 << 10);
        layerMask &= ~(1 << 11);
        layerMask &= ~(1 << 2);
        layerMask &= ~(1 << 1);
        playercontroller = GetComponent<Player_Controller>();
        WeaponSwitch = 1;
        size = 2;
    }
	
	// Update is called once per frame
	void Update () {

        // Nothing runs until GameMaster._GM exists, because the next checks read
        // GameMaster.GM.TestScene.
        if (GameMaster._GM == null)
        {
            return;
        }

        if (started == false)
        {
            return;
        }

        // Only the owning client reads input and sends equip commands; the other copies change
        // only when Rpcs arrive.
        if (!isLocalPlayer)
        {
            return;
        }

        // The GameControl lookup happens only while playerloadout is null, and only outside a test
        // scene unless the scene is named "Mainframe". Once it is found, this block is skipped on
        // later frames.
        if ((playerloadout == null && GameMaster.GM.TestScene == false) || (playerloadout == null && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Mainframe"))
        {

            playerloadout = GameObject.Find("GameControl").GetComponent<GameControl>();

            // Names are added to weaponlist without checking whether it is empty, so initialized
            // is what keeps the list from being filled twice.
            if (!initialized)
            {
                Weapon1 = playerloadout.Weapon1;
                Weapon2 = playerloadout.Weapon2;
                Weapon3 = playerloadout.Weapon3;
                Weapon4 = playerloadout.Weapon4;
                Weapon5 = playerloadout.Weapon5;
                Gadget = playerloadout.Gadget;

                weaponlist.Add(Weapon1);
                weaponlist.Add(Weapon2);
                weaponlist.Add(Weapon3);
                weaponlist.Add(Weapon4);
                weaponlist.Add(Weapon5);

                // ToArray iterates over a copy because each Initializeweapons call ends in
                // Akimbocheck, which can Clear and refill weaponlist. Changing a List while
                // enumerating it directly would throw.
                foreach (string weapon in weaponlist.ToArray())
                {
                    // Equipping each name in turn runs the sidearm count in Initializeweapons, so
                    // two sidearms in the first two slots bring secondaryequip to 2.
                    equippedweapon = weapon;
                    Initializeweapons();
                }

                // weaponlist[0] is read after the loop. If the loop already built the akimbo
                // layout, it is "Akimbo", which matches none of Initializeweapons' weapon names
                // and only leads to the gadget equip, gunoff and Akimbocheck.
                equippedweapon = weaponlist[0];
                Initializeweapons();
                Akimbocheck();


                initialized = true;
            }
        }


            // Input is handled every frame once the guards above pass, whether or not the loadout
            // block ran.
            HandleInputFromPlayer();

        // A sprint while not jumping holsters everything on all clients. The check sends the
        // holster again on each frame where WeaponNumber differs from oldweaponset, even when
        // stat.unarmed is already true. For example, slot 1 holding a rifle (set 1) sends it once,
        // while slot 5 holding a nade (set 4) keeps sending it.
        if (stat.sprint && !stat.jump)
        {
            if (!stat.unarmed || WeaponNumber != oldweaponset)
            {
                Cmdgunoff();
                Cmdakimbogunoff();
                stat.unarmed = true;
            }
        }

        
            // When the sprint ends, or a jump starts while unarmed, the remembered pair is
            // equipped locally and sent to the other clients. This local client also gets the Rpc
            // and runs weponeq a second time.
            if ((!stat.sprint && stat.unarmed == true && stat.akimbo == false) || (stat.jump && stat.unarmed == true && stat.akimbo == false))
            {
                weponeq(oldweaponset, oldweapon);
                Cmdweaponeq(oldweaponset, oldweapon);
                stat.unarmed = false;
            


            }

        // Akimbo recovery: when the right-hand pair is in set 2, the left-hand set 1 pair in
        // Akimbooldweapon is restored first, then the right-hand pair in oldweapon.
        if ((!stat.sprint && stat.unarmed == true && stat.akimbo == true) || (stat.jump && stat.unarmed == true && stat.akimbo == true))
        {
            if (oldweaponset == 2)
            {
                weponeq(Akimbooldweaponset, Akimbooldweapon);
                Cmdweaponeq(Akimbooldweaponset, Akimbooldweapon);
            }

            weponeq(oldweaponset, oldweapon);
            Cmdweaponeq(oldweaponset, oldweapon);
            stat.unarmed = false;
        }

    }

    

    /// <summary>
    /// Turns equippedweapon into a (set, gear) pair. Each recognised name holsters everything on
    /// all clients, sends Cmdweaponeq unless sprinting, stores the pair in oldweapon and
    /// oldweaponset, and clears wepswitch. An unknown name, or a call with wepswitch false, changes
    /// nothing except camswitch.wepeq.
    /// </summary>
    void WeaponEQ()
    {
        // The camera switch gets the slot index, not the set number.
        camswitch.wepeq = WeaponNumber;

        // The Akimbo slot equips two guns: Weapon2 as a set 2 sidearm (gear 1 to 3) and Weapon1 as
        // its set 1 copy under Akimbo (gear 5 to 7). For example, Weapon1 "needler" and Weapon2
        // "smg" send (2,1) then (1,7), storing oldweapon 1 / oldweaponset 2 and Akimbooldweapon 7
        // / Akimbooldweaponset 1.
        if (wepswitch == true && equippedweapon == "Akimbo")
        {
            Cmdgunoff();
            Cmdakimbogunoff();
            if (Weapon2 == "smg")
            {
                // While sprinting, the command is skipped but the pair is still stored, so the
                // recovery in Update equips it when the sprint ends.
                if (!stat.sprint)
                {
                    Cmdweaponeq(2, 1);
                }
                oldweapon = 1;
                oldweaponset = 2;
            }

            if (Weapon2 == "silencedpistol" )
            {
                if (!stat.sprint)
                {
                    Cmdweaponeq(2, 2);
                }
                oldweapon = 2;
                oldweaponset = 2;
            }

            if (Weapon2 == "needler")
            {
                if (!stat.sprint)
                {
                    Cmdweaponeq(2, 3);
                }
                oldweapon = 3;
                oldweaponset = 2;
            }

            if (Weapon1 == "smg")
            {
                if (!stat.sprint)
                {
                    Cmdweaponeq(1, 5);
                }
                Akimbooldweapon = 5;
                Akimbooldweaponset = 1;
            }

            if (Weapon1 == "silencedpistol")
            {
                if (!stat.sprint)
                {
                    Cmdweaponeq(1, 6);
                }
                Akimbooldweapon = 6;
                Akimbooldweaponset = 1;
            }

            if (Weapon1 == "needler")
            {
                if (!stat.sprint)
                {
                    Cmdweaponeq(1, 7);
                }
                Akimbooldweapon = 7;
                Akimbooldweaponset = 1;
            }

            wepswitch = false;

        }
        else
        {
            // Name table for the chain below, which must agree with Initializeweapons and weponeq:
            // railgun 1/1, rifle 1/2, shotgun 1/3, ninjato 1/4, smg 2/1, silencedpistol 2/2,
            // needler 2/3, shield 3/1, gravmulti 3/2, pulseclear 3/3, rotateshield 3/4, telenade
            // 4/1, nade 4/2, smokenade 4/3, pushnade 4/4.
            if (wepswitch == true && equippedweapon == "railgun")
            {
                Cmdgunoff();
                Cmdakimbogunoff();
                if (!stat.sprint)
                {
                    Cmdweaponeq(1, 1);
                }
                oldweapon = 1;
                oldweaponset = 1;
                wepswitch = false;
            }
            else
            {

                if (wepswitch == true && equippedweapon == "rifle")
                {
                    Cmdgunoff();
                    Cmdakimbogunoff();
                    if (!stat.sprint)
                    {
                        Cmdweaponeq(1, 2);
                    }
                    oldweapon = 2;
                    oldweaponset = 1;
                    wepswitch = false;
                }
                else
                {
                    if (wepswitch == true && equippedweapon == "shotgun")
                    {
                        Cmdgunoff();
                        Cmdakimbogunoff();
                        if (!stat.sprint)
                        {
                            Cmdweaponeq(1, 3);
                        }
                        oldweapon = 3;
                        oldweaponset = 1;
                        wepswitch = false;
                    }
                    else
                    {
                        if (wepswitch == true && equippedweapon == "ninjato")
                        {
                            Cmdgunoff();
                            Cmdakimbogunoff();
                            if (!stat.sprint)
                            {
                                Cmdweaponeq(1, 4);
                            }
                            oldweapon = 4;
                            oldweaponset = 1;
                            wepswitch = false;
                        }
                        else
                        {
                            // A single sidearm outside the akimbo layout uses only the set 2 copy
                            // under Guns, with no left-hand pair.
                            if (wepswitch == true && equippedweapon == "smg")
                            {
                                Cmdgunoff();
                                Cmdakimbogunoff();
                                if (!stat.sprint)
                                {
                                    Cmdweaponeq(2, 1);
                                }
                                oldweapon = 1;
                                oldweaponset = 2;
                                wepswitch = false;
                            }
                            else
                            {
                                if (wepswitch == true && equippedweapon == "silencedpistol" )
                                {
                                    Cmdgunoff();
                                    Cmdakimbogunoff();
                                    if (!stat.sprint)
                                    {
                                        Cmdweaponeq(2, 2);
                                    }
                                    oldweapon = 2;
                                    oldweaponset = 2;
                                    wepswitch = false;
                                }
                                else
                                {
                                    if (wepswitch == true && equippedweapon == "needler")
                                    {
                                        Cmdgunoff();
                                        Cmdakimbogunoff();
                                        if (!stat.sprint)
                                        {
                                            Cmdweaponeq(2, 3);
                                        }
                                        oldweapon = 3;
                                        oldweaponset = 2;
                                        wepswitch = false;
                                    }

                                    else
                                    {
                                        if (wepswitch == true && equippedweapon == "shield")
                                        {
                                            Cmdgunoff();
                                            Cmdakimbogunoff();
                                            if (!stat.sprint)
                                            {
                                                Cmdweaponeq(3, 1);
                                            }
                                            oldweapon = 1;
                                            oldweaponset = 3;
                                            wepswitch = false;
                                        }
                                        else
                                        {
                                            if (wepswitch == true && equippedweapon == "gravmulti")
                                            {
                                                Cmdgunoff();
                                                Cmdakimbogunoff();
                                                if (!stat.sprint)
                                                {
                                                    Cmdweaponeq(3, 2);
                                                }
                                                oldweapon = 2;
                                                oldweaponset = 3;
                                                wepswitch = false;
                                            }
                                            else
                                            {
                                                if (wepswitch == true && equippedweapon == "pulseclear")
                                                {
                                                    Cmdgunoff();
                                                    Cmdakimbogunoff();
                                                    if (!stat.sprint)
                                                    {
                                                        Cmdweaponeq(3, 3);
                                                    }
                                                    oldweapon = 3;
                                                    oldweaponset = 3;
                                                    wepswitch = false;
                                                }
                                                else
                                                {
                                                    if (wepswitch == true && equippedweapon == "rotateshield")
                                                    {
                                                        Cmdgunoff();
                                                        Cmdakimbogunoff();
                                                        if (!stat.sprint)
                                                        {
                                                            Cmdweaponeq(3, 4);
                                                        }
                                                        oldweapon = 4;
                                                        oldweaponset = 3;
                                                        wepswitch = false;
                                                    }
                                                    else
                                                    {
                                                        if (wepswitch == true && equippedweapon == "telenade")
                                                        {
                                                            Cmdgunoff();
                                                            Cmdakimbogunoff();
                                                            if (!stat.sprint)
                                                            {
                                                                Cmdweaponeq(4, 1);
                                                            }
                                                            oldweapon = 1;
                                                            oldweaponset = 4;
                                                            wepswitch = false;
                                                        }
                                                        else
                                                        {
                                                            if (wepswitch == true && equippedweapon == "nade")
                                                            {
                                                                Cmdgunoff();
                                                                Cmdakimbogunoff();
                                                                if (!stat.sprint)
                                                                {
                                                                    Cmdweaponeq(4, 2);
                                                                }
                                                                oldweapon = 2;
                                                                oldweaponset = 4;
                                                                wepswitch = false;
                                                            }
                                                            else
                                                            {
                                                                if (wepswitch == true && equippedweapon == "smokenade")
                                                                {
                                                                    Cmdgunoff();
                                                                    Cmdakimbogunoff();
                                                                    if (!stat.sprint)
                                                                    {
                                                                        Cmdweaponeq(4, 3);
                                                                    }
                                                                    oldweapon = 3;
                                                                    oldweaponset = 4;
                                                                    wepswitch = false;
                                                                }
                                                                else
                                                                {
                                                                    // There is no final else, so a name outside the
                                                                    // table leaves wepswitch true and equips nothing.
                                                                    if (wepswitch == true && equippedweapon == "pushnade")
                                                                    {
                                                                        Cmdgunoff();
                                                                        Cmdakimbogunoff();
                                                                        if (!stat.sprint)
                                                                        {
                                                                            Cmdweaponeq(4, 4);
                                                                        }
                                                                        oldweapon = 4;
                                                                        oldweaponset = 4;
                                                                        wepswitch = false;
                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Reads equip input for the owning client. Each branch cancels any reload, sets equippedweapon
    /// from the chosen slot, raises wepswitch and calls WeaponEQ, which sends the pair to the other
    /// clients.
    /// </summary>
    void HandleInputFromPlayer()
    {
        //Switch weapon with scroll wheel or 1-5 keyboard input.

        if (Input.GetButtonDown("Unequip"))
            {
                // Toggle: if the soldier has a weapon out, everything is holstered on all clients;
                // otherwise the remembered pair is equipped locally and through the command.
                if (soldier.unequipped == false)
                {
                    Cmdgunoff();
                }
                else
                {
                    weponeq(oldweaponset, oldweapon);
                    Cmdweaponeq(oldweaponset, oldweapon);
                }
            }

        // Scrolling down moves to the next slot and wraps past the end to 1. With the four-slot
        // akimbo layout, slot 4 becomes 5 and then wraps to 1.
        if (Input.GetAxisRaw("Mouse ScrollWheel") < 0 && (!stat.inescape))
        {
            WeaponNumber++;
            if (WeaponNumber > weaponlist.Count)
            {
                WeaponNumber = 1;
            }
                // Any reload in progress is cancelled before the name changes, so it does not
                // finish on the new weapon.
                shootieshoot.reloadcancel();
                equippedweapon = weaponlist[WeaponNumber - 1];
                wepswitch = true;
                WeaponEQ();
        }

        // Scrolling up moves to the previous slot and wraps from 1 to weaponlist.Count, for
        // example to 4 in the akimbo layout or 5 otherwise.
        if (Input.GetAxisRaw("Mouse ScrollWheel") > 0 && (!stat.inescape))
        {
            WeaponNumber--;
            if (WeaponNumber < 1)
            {
                WeaponNumber = weaponlist.Count;
            }
                shootieshoot.reloadcancel();
                equippedweapon = weaponlist[WeaponNumber - 1];
                wepswitch = true;
                WeaponEQ();

        }

        // Number keys select a slot directly. Unlike the scroll wheel, they do not check
        // stat.inescape.
        if (Input.GetKeyDown("1"))
        {
            WeaponNumber = 1;
                shootieshoot.reloadcancel();
                equippedweapon = weaponlist[WeaponNumber - 1];
                wepswitch = true;
                WeaponEQ();
        }

        if (Input.GetKeyDown("2"))
        {

            WeaponNumber = 2;
                    shootieshoot.reloadcancel();
                    equippedweapon = weaponlist[WeaponNumber-1];
                    wepswitch = true;
                    WeaponEQ();            

        }

            if(Input.GetKeyDown("3"))
            {
                WeaponNumber = 3;
                    shootieshoot.reloadcancel();
                    equippedweapon = weaponlist[WeaponNumber - 1];
                    wepswitch = true;
                    WeaponEQ();

            }

            if (Input.GetKeyDown("4"))
            {
                WeaponNumber = 4;
                shootieshoot.reloadcancel();
                equippedweapon = weaponlist[WeaponNumber - 1];
                wepswitch = true;
                WeaponEQ();

            }

            // Key 5 works only when the list has five entries, so it is ignored in the four-slot
            // akimbo layout.
            if (Input.GetKeyDown("5") && weaponlist.Count == 5)
            {
                WeaponNumber = 5;
                shootieshoot.reloadcancel();
                equippedweapon = weaponlist[WeaponNumber - 1];
                wepswitch = true;
                WeaponEQ();
            }

    }



    /// <summary>
    /// Sets up the owning client: copies the loadout, sends all six names to the server so every
    /// client can build the same list, and equips Weapon1 through WeaponEQ. Remote copies return at
    /// once.
    /// </summary>
    public void initializeatstart()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        playerloadout = GameObject.Find("GameControl").GetComponent<GameControl>();

        Weapon1 = playerloadout.Weapon1;
        Weapon2 = playerloadout.Weapon2;
        Weapon3 = playerloadout.Weapon3;
        Weapon4 = playerloadout.Weapon4;
        Weapon5 = playerloadout.Weapon5;
        Gadget = playerloadout.Gadget;

        // WeaponEQ reads equippedweapon, so it is set to the first loadout name before wepswitch
        // is raised below.
        equippedweapon = Weapon1;

        // The list is filled only when it is empty, so a repeated call does not add the five names
        // twice.
        if (weaponlist.Count == 0)
        {
            weaponlist.Add(Weapon1);
            weaponlist.Add(Weapon2);
            weaponlist.Add(Weapon3);
            weaponlist.Add(Weapon4);
            weaponlist.Add(Weapon5);
        }

        // The names go through the server to Rpcinitializeeq, so remote copies of this player
        // learn the loadout they cannot read from their own GameControl.
        Cmdinitializeeq(Weapon1, Weapon2, Weapon3, Weapon4, Weapon5, Gadget);
        wepswitch = true;
        WeaponEQ();


    }

    /// <summary>
    /// Runs on the server and only relays the six names to every client.
    /// </summary>
    [Command]
    void Cmdinitializeeq(string Wep1, string Wep2, string Wep3, string Wep4, string Wep5, string Gadgetname)
    {
        Rpcinitializeeq(Wep1, Wep2, Wep3, Wep4, Wep5, Gadgetname);
    }

    /// <summary>
    /// Runs on every client, including the owner. The initializegear flag limits it to one run per
    /// instance.
    /// </summary>
    [ClientRpc]
    void Rpcinitializeeq(string Wep1, string Wep2, string Wep3, string Wep4, string Wep5, string Gadgetname)
    {

        if (initializegear == true)
        {
            return;
        }

        // Remote copies take the names from the parameters and build their list from them. The
        // owning client already filled weaponlist in initializeatstart.
        if (!isLocalPlayer)
        {
            Weapon1 = Wep1;
            Weapon2 = Wep2;
            Weapon3 = Wep3;
            Weapon4 = Wep4;
            Weapon5 = Wep5;
            Gadget = Gadgetname;

            weaponlist.Add(Weapon1);
            weaponlist.Add(Weapon2);
            weaponlist.Add(Weapon3);
            weaponlist.Add(Weapon4);
            weaponlist.Add(Weapon5);
        }

        // Each name is equipped in turn over a copy of the list, for the same reason as in Update:
        // Akimbocheck may rebuild weaponlist during the loop.
        foreach (string weapon in weaponlist.ToArray())
        {
            equippedweapon = weapon;
            Initializeweapons();
        }


        Akimbocheck();

        

        initializegear = true;
    }

    /// <summary>
    /// Equips the pair for equippedweapon on this client only, with no network call. Sidearms, set
    /// 3 and set 4 items, and the gadget are equipped first; gunoff then turns off every weapon
    /// component except the movement gadgets; primaries are equipped after gunoff, so only a
    /// primary or the gadget is still on when the method returns. Akimbocheck then applies the
    /// layout for the current secondaryequip.
    /// </summary>
    public void Initializeweapons()
    {

        if (equippedweapon == "smg")
        {
            // The count can reach 2 only when both Weapon1 and Weapon2 are sidearm names, and the
            // < 2 guard stops it there. For example, with Weapon1 "smg" and Weapon2 "needler", the
            // first sidearm pass moves it from 1 to 2 and later passes leave it at 2.
            if (secondaryequip < 2)
            {
                if (Weapon1 == ("smg") || Weapon1 == ("silencedpistol") || Weapon1 == ("needler"))
                {
                        if (Weapon2 == ("smg") || Weapon2 == ("silencedpistol") || Weapon2 == ("needler"))
                        {
                            secondaryequip++;
                        }
                }

            }
            weponeq(2, 1);
        }

        if (equippedweapon == "silencedpistol")
        {
            if (secondaryequip < 2)
            {
                if (Weapon1 == ("smg") || Weapon1 == ("silencedpistol") || Weapon1 == ("needler"))
                {
                        if (Weapon2 == ("smg") || Weapon2 == ("silencedpistol") || Weapon2 == ("needler"))
                        {
                            secondaryequip++;
                        }
                }

            }
            weponeq(2, 2);
        }

        if (equippedweapon == "needler")
        {
            if (secondaryequip < 2)
            {
                if (Weapon1 == ("smg") || Weapon1 == ("silencedpistol") || Weapon1 == ("needler"))
                {
                        if (Weapon2 == ("smg") || Weapon2 == ("silencedpistol") || Weapon2 == ("needler"))
                        {
                            secondaryequip++;
                        }
                }

            }
            weponeq(2, 3);
        }

        if (equippedweapon == "shield")
        {
            weponeq(3, 1);
        }

        if (equippedweapon == "gravmulti")
        {
            weponeq(3, 2);
        }


        if (equippedweapon == "pulseclear")
        {
            weponeq(3, 3);
        }

        if (equippedweapon == "rotateshield")
        {
            weponeq(3, 4);
        }


        if (equippedweapon == "telenade")
        {
            weponeq(4, 1);
        }
        if (equippedweapon == "nade")
        {
            weponeq(4, 2);
        }
        if (equippedweapon == "smokenade")
        {
            weponeq(4, 3);
        }

        if (equippedweapon == "pushnade")
        {
            weponeq(4, 4);
        }

        // The gadget is equipped on every call, whatever equippedweapon is, and gunoff below does
        // not turn it off.
        if (Gadget == "grapple")
        {
            weponeq(6, 1);
        }

        if (Gadget == "booster")
        {
            weponeq(6, 2);
        }

        if (Gadget == "boostpad")
        {
            weponeq(6, 3);
        }

        // Everything the sidearm, utility and throwable branches just turned on is turned off
        // again, and shootieshoot, gogogadget and swordiesword are marked unequipped.
        gunoff();

        if (equippedweapon == ("railgun"))
        {
            // A primary ends the akimbo count, so the Akimbocheck call below goes back to the
            // five-slot layout if stat.akimbo was set.
            if (secondaryequip == 2)
            {
                secondaryequip = 1;
            }
            weponeq(1, 1);
        }

        if (equippedweapon == ("rifle"))
        {
            if (secondaryequip == 2)
            {
                secondaryequip = 1;
            }
            weponeq(1, 2);
        }

        if (equippedweapon == ("shotgun"))
        {
            if (secondaryequip == 2)
            {
                secondaryequip = 1;
            }
            weponeq(1, 3);
        }

        if (equippedweapon == ("ninjato"))
        {
            if (secondaryequip == 2)
            {
                secondaryequip = 1;
            }
            weponeq(1, 4);
        }

        Akimbocheck();
    }

    /// <summary>
    /// Refills every weapon on the owning client. Sidearm and primary sliders under both Akimbo and
    /// Guns are set to their clipcap, utilities and throwables get Reset, and the three
    /// movement-gadget sliders are set to 100. Remote copies return without changing anything.
    /// </summary>
    public void bulletreset()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        Akimbo.GetComponentInChildren<Smg>().ammo2Slider.value = Akimbo.GetComponentInChildren<Smg>().clipcap;
        Akimbo.GetComponentInChildren<Enforcer>().ammo5Slider.value = Akimbo.GetComponentInChildren<Enforcer>().clipcap;
        Akimbo.GetComponentInChildren<Needler>().ammo2Slider.value = Akimbo.GetComponentInChildren<Needler>().clipcap;
        Guns.GetComponentInChildren<Rifle>().ammo1Slider.value = Guns.GetComponentInChildren<Rifle>().clipcap;
        Guns.GetComponentInChildren<Railgun>().ammo13Slider.value = Guns.GetComponentInChildren<Railgun>().clipcap;
        Guns.GetComponentInChildren<Shotgun>().ammo6Slider.value = Guns.GetComponentInChildren<Shotgun>().clipcap;
        Guns.GetComponentInChildren<Smg>().ammo2Slider.value = Guns.GetComponentInChildren<Smg>().clipcap;
        Guns.GetComponentInChildren<Enforcer>().ammo5Slider.value = Guns.GetComponentInChildren<Enforcer>().clipcap;
        Guns.GetComponentInChildren<Needler>().ammo2Slider.value = Guns.GetComponentInChildren<Needler>().clipcap;
        Guns.GetComponentInChildren<Shield>().Reset();
        Guns.GetComponentInChildren<GravityMultiplier>().Reset();
        Guns.GetComponentInChildren<PulseClear>().Reset();
        Guns.GetComponentInChildren<Jump_Nade>().Reset();
        Guns.GetComponentInChildren<Smoke_Nade>().Reset();
        Guns.GetComponentInChildren<Grenade>().Reset();
        Guns.GetComponentInChildren<Push_Nade>().Reset();
        Guns.GetComponentInChildren<Rotateshield>().Reset();
        Guns.transform.parent.parent.GetComponentInChildren<Grapplehook>().ammo3Slider.value = 100;
        Guns.transform.parent.parent.GetComponentInChildren<Booster>().ammo14Slider.value = 100;
        Guns.transform.parent.parent.GetComponentInChildren<Boostpad>().ammo17Slider.value = 100;
        
    }



    /// <summary>
    /// Runs on the server and relays the pair to every client. The sender gets the Rpc too, so
    /// where it already ran weponeq locally, weponeq runs again.
    /// </summary>
    [Command]
    public void Cmdweaponeq(int set, int gear)
    {
        
        Rpcweaponeq(set, gear);
    }

    [ClientRpc]
    public void Rpcweaponeq(int set, int gear)
    {
        
        weponeq(set, gear);

    }

    /// <summary>
    /// Turns on one component chosen by set and gear. Soldier animation flags are reset first: the
    /// weapon counts as out, any nade cook and gadget charge are cancelled, and equip is raised
    /// until equipoff clears it half a second later. The sets are: 1 = primaries, melee and
    /// left-hand akimbo copies; 2 = sidearms; 3 = utilities; 4 = throwables; 6 = movement gadgets.
    /// Any other pair only does the reset and schedules equipoff.
    /// </summary>
    public void weponeq(int set, int gear)
    {

        soldier.unequipped = false;
        soldier.gunaim.gunequipped = false;

        soldier.equip = true;
        soldier.nadecook = false;
        soldier.Cook();
        gogogadget.charging = false;
        soldier.checkstate();

        

        if (set == 1)
        {
            switch (gear)
            {
                case 1:
                    if (set == 1)
                    {
                        Guns.GetComponentInChildren<Railgun>().gunon();
                        shootieshoot.equipped = true;
                        weaponindex = 3;
                        // Canfire is only ever set true here, when at least one bullet is loaded;
                        // with zero bullets it keeps whatever value it had.
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }


                    }
                    break;
                case 2:
                    if (set == 1)
                    {
                        Guns.GetComponentInChildren<Rifle>().gunon();
                        shootieshoot.equipped = true;
                        weaponindex = 1;
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }


                    }
                    break;
                case 3:
                    if (set == 1)
                    {
                        Guns.GetComponentInChildren<Shotgun>().gunon();
                        shootieshoot.equipped = true;
                        weaponindex = 2;
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }


                    }
                    break;
                case 4:
                    if (set == 1)
                    {
                        // The ninjato comes from the Melee object and uses swordiesword instead of
                        // shootieshoot. The camera melee flag is set only on the owning client.
                        Melee.GetComponentInChildren<Ninjato>().gunon();
                        soldier.gunaim.gunequipped = true;
                        soldier.gunaim.onlylegs = true;
                        if (isLocalPlayer)
                        {
                            camswitch.melee = true;
                        }
                        swordiesword.equipped = true;
                        weaponindex = 13;


                    }
                    break;
                case 5:
                    if (set == 1)
                    {
                        // Left-hand copies under Akimbo are flagged Akimbo before gunon. They set
                        // stat.akimbo and do not touch shootieshoot or weaponindex, because the
                        // set 2 pair sent next handles those.
                        Smg smg = Akimbo.GetComponentInChildren<Smg>();
                        smg.Akimbo = true;
                        smg.gunon();
                        // secondaryequipped is cleared for a left-hand copy, while every set 2
                        // gear sets it true.
                        secondaryequipped = false;
                        stat.akimbo = true;


                    }
                    break;
                case 6:
                    if (set == 1)
                    {
                        Enforcer enforcer = Akimbo.GetComponentInChildren<Enforcer>();
                        enforcer.Akimbo = true;
                        enforcer.gunon();
                        secondaryequipped = false;
                        stat.akimbo = true;


                    }
                    break;
                case 7:
                    if (set == 1)
                    {
                        Needler needler = Akimbo.GetComponentInChildren<Needler>();
                        needler.Akimbo = true;
                        needler.gunon();
                        secondaryequipped = false;
                        stat.akimbo = true;


                    }
                    break;
                default:
                    break;
            }
        }
        if (set == 2)
        {
            switch (gear)
            {
                case 1:
                    if (set == 2)
                    {
                        // Set 2 uses the sidearm copies under Guns, not the left-hand copies under
                        // Akimbo.
                        Guns.GetComponentInChildren<Smg>().gunon();
                        secondaryequipped = true;
                        shootieshoot.equipped = true;
                        weaponindex = 4;
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }


                    }
                    break;
                case 2:
                    if (set == 2)
                    {
                        Guns.GetComponentInChildren<Enforcer>().gunon();
                        secondaryequipped = true;
                        shootieshoot.equipped = true;
                        weaponindex = 5;
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }


                    }
                    break;
                case 3:
                    if (set == 2)
                    {
                        Guns.GetComponentInChildren<Needler>().gunon();
                        secondaryequipped = true;
                        shootieshoot.equipped = true;
                        weaponindex = 14;
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }


                    }
                    break;
                default:
                    break;
            }
            
        }
        if (set == 3)
        {
            switch (gear)
            {
                case 1:
                    if (set == 3)
                    {
                        // Utilities use the same shootieshoot flags as the guns, with weaponindex
                        // values 6 to 9.
                        Guns.GetComponentInChildren<Shield>().gunon();
                        shootieshoot.equipped = true;
                        weaponindex = 6;
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }

                    }
                    break;
                case 2:
                    if (set == 3)
                    {
                        Guns.GetComponentInChildren<GravityMultiplier>().gunon();
                        shootieshoot.equipped = true;
                        weaponindex = 7;
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }

                    }
                    break;
                case 3:
                    if (set == 3)
                    {
                        Guns.GetComponentInChildren<PulseClear>().gunon();
                        shootieshoot.equipped = true;
                        weaponindex = 8;
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }

                    }
                    break;
                case 4:
                    if (set == 3)
                    {
                        Guns.GetComponentInChildren<Rotateshield>().gunon();
                        shootieshoot.equipped = true;
                        weaponindex = 9;
                        if (shootieshoot.bullets >= 1)
                        {
                            shootieshoot.Canfire = true;
                        }

                    }
                    break;


                default:
                    break;
            }
        }
        if (set == 4)
        {
            switch (gear)
            {
                case 1:
                    if (set == 4)
                    {
                        // Throwables use gogogadget for their equipped and Canfire flags and set
                        // gunaim.gunequipped back to true after the reset at the top.
                        Guns.GetComponentInChildren<Jump_Nade>().gunon();
                        gogogadget.equipped = true;
                        weaponindex = 10;
                        soldier.gunaim.gunequipped = true;
                        if (gogogadget.bullets >= 1)
                        {
                            gogogadget.Canfire = true;
                        }


                    }
                    break;
                case 2:
                    if (set == 4)
                    {
                        Guns.GetComponentInChildren<Grenade>().gunon();
                        gogogadget.equipped = true;
                        weaponindex = 11;
                        soldier.gunaim.gunequipped = true;
                        if (gogogadget.bullets >= 1)
                        {
                            gogogadget.Canfire = true;
                        }


                    }
                    break;
                case 3:
                    if (set == 4)
                    {
                        Guns.GetComponentInChildren<Smoke_Nade>().gunon();
                        gogogadget.equipped = true;
                        weaponindex = 12;
                        soldier.gunaim.gunequipped = true;
                        if (gogogadget.bullets >= 1)
                        {
                            gogogadget.Canfire = true;
                        }


                    }
                    break;
                case 4:
                    if (set == 4)
                    {
                        Guns.GetComponentInChildren<Push_Nade>().gunon();
                        gogogadget.equipped = true;
                        weaponindex = 15;
                        soldier.gunaim.gunequipped = true;
                        if (gogogadget.bullets >= 1)
                        {
                            gogogadget.Canfire = true;
                        }


                    }
                    break;
                default:
                    break;
            }
        }

        if (set == 6)
        {
            switch (gear)
            {
                case 1:
                    // A movement gadget is turned on only when the gear matches the Gadget name,
                    // so for example (6,1) does nothing unless Gadget is "grapple".
                    if (Gadget == "grapple")
                    {
                        // Gadget components are found under Guns' grandparent rather than under
                        // Guns, and their Canfire is based on movegadget's bullets.
                        Guns.transform.parent.parent.GetComponentInChildren<Grapplehook>().gunon();
                        if (movegadget.bullets >= 1)
                        {
                            movegadget.Canfire = true;
                        }

                    }
                    break;
                case 2:
                    if (Gadget == "booster")
                    {
                        Guns.transform.parent.parent.GetComponentInChildren<Booster>().gunon();
                        if (movegadget.bullets >= 1)
                        {
                            movegadget.Canfire = true;
                        }

                    }
                    break;
                case 3:
                    if (Gadget == "boostpad")
                    {
                        Guns.transform.parent.parent.GetComponentInChildren<Boostpad>().gunon();
                        if (movegadget.bullets >= 1)
                        {
                            movegadget.Canfire = true;
                        }

                    }
                    break;
                default:
                    break;
            }
        }


        // Each call schedules another equipoff by name after half a second, which lowers
        // soldier.equip again.
        Invoke("equipoff", .5f);  
}

    /// <summary>
    /// Switches weaponlist between its two layouts. When secondaryequip is 2, the list becomes
    /// ["Akimbo", Weapon3, Weapon4, Weapon5] and the Akimbo slot is equipped. When the count is 1
    /// or less while stat.akimbo is still set, the five names are restored and the current
    /// equippedweapon is equipped again. WeaponNumber is not changed in either case.
    /// </summary>
    public void Akimbocheck()
    {
        // This branch runs on every call while secondaryequip is 2, so the four-slot list is
        // rebuilt and the Akimbo slot equipped again each time.
        if (secondaryequip == 2)
        {
            akimboL = Weapon1;
            akimboR = Weapon2;
            weaponlist.Clear();
            weaponlist.Add("Akimbo");
            weaponlist.Add(Weapon3);
            weaponlist.Add(Weapon4);
            weaponlist.Add(Weapon5);
            equippedweapon = "Akimbo";
            stat.akimbo = true;
            wepswitch = true;
            WeaponEQ();
        }

        // The stat.akimbo check means the five-slot list is rebuilt only when leaving the akimbo
        // layout, not on every call with a count of 1.
        if (secondaryequip <= 1 && stat.akimbo == true)
        {
            weaponlist.Clear();
            weaponlist.Add(Weapon1);
            weaponlist.Add(Weapon2);
            weaponlist.Add(Weapon3);
            weaponlist.Add(Weapon4);
            weaponlist.Add(Weapon5);
            stat.akimbo = false;
            wepswitch = true;
            WeaponEQ();
        }
    }


    /// <summary>
    /// Called half a second after weponeq through Invoke, to end the soldier's equip state.
    /// </summary>
    public void equipoff()
    {
        soldier.equip = false;
        soldier.checkstate();
    }

    

    /// <summary>
    /// Entry point for picking up a named item. It goes through the server so every client's copy
    /// replaces the same slot.
    /// </summary>
    public void pickup(string gunname)
    {
        Cmdpickup(gunname);
    }

    [Command]
    public void Cmdpickup(string gunname)
    {
        Rpcpickup(gunname);
    }

    /// <summary>
    /// Runs on every client. The item replaces a slot in weaponlist and the matching Weapon field,
    /// ammo is refilled, the item is equipped through WeaponEQ, and Akimbocheck at the end picks
    /// the layout. oldweaponset is cleared first, and WeaponEQ stores the new pair.
    /// </summary>
    [ClientRpc]
    public void Rpcpickup (string gunname)
    {
        oldweaponset = 0;

        // A primary always replaces slot 1 and Weapon1. secondaryequip is set to 1 after WeaponEQ,
        // so the final Akimbocheck goes back to five slots if the player was akimbo.
        if (gunname == "ninjato")
        {
            unequip(1);
            gunoff();
            WeaponNumber = 1;

            equippedweapon = weaponlist[WeaponNumber - 1];
            weaponlist[WeaponNumber-1] = "ninjato";
            equippedweapon = "ninjato";
            Weapon1 = gunname;
            bulletreset();
            wepswitch = true;
            WeaponEQ();
            secondaryequip = 1;
        }
        if (gunname == "rifle")
        {
            unequip(1);
            gunoff();
            WeaponNumber = 1;

            equippedweapon = weaponlist[WeaponNumber - 1];
            weaponlist[WeaponNumber - 1] = "rifle";
            equippedweapon = "rifle";
            Weapon1 = gunname;
            bulletreset();
            wepswitch = true;
            WeaponEQ();
            secondaryequip = 1;
        }

        if (gunname == "shotgun")
        {
            unequip(1);
            gunoff();
            WeaponNumber = 1;

            equippedweapon = weaponlist[WeaponNumber - 1];
            weaponlist[WeaponNumber - 1] = "shotgun";
            equippedweapon = "shotgun";
            Weapon1 = gunname;
            bulletreset();
            wepswitch = true;
            WeaponEQ();
            secondaryequip = 1;
        }

        if (gunname == "railgun")
        {
            unequip(1);
            gunoff();
            WeaponNumber = 1;

            equippedweapon = weaponlist[WeaponNumber - 1];
            weaponlist[WeaponNumber - 1] = "railgun";
            equippedweapon = "railgun";
            Weapon1 = gunname;
            bulletreset();
            wepswitch = true;
            WeaponEQ();
            secondaryequip = 1;
        }

        // If slot 2 is selected, the new sidearm goes into slot 1 and Weapon1, and the count
        // becomes 2, so the final Akimbocheck builds the akimbo layout. Example: holding "smg" in
        // slot 2 and picking up "needler" gives Weapon1 needler; Akimbocheck then equips the
        // left-hand needler (1,7) and the right-hand smg (2,1).
        if (gunname == "smg")
        {
            if (WeaponNumber == 2)
            {
                unequip(1);
                gunoff();
                WeaponNumber = 1;
                weaponlist[WeaponNumber - 1] = "smg";
                Weapon1 = gunname;
                equippedweapon = "Akimbo";

                secondaryequip = 2;




            }
            else
            {


                // Otherwise the new sidearm goes into slot 2 and Weapon2, and the count becomes 0,
                // which is below 1, so Akimbocheck restores five slots if the player was akimbo.
                unequip(1);
                gunoff();
                WeaponNumber = 2;

                equippedweapon = weaponlist[WeaponNumber - 1];
                weaponlist[WeaponNumber - 1] = "smg";
                Weapon2 = gunname;
                secondaryequip = 0;
            }
            // Whichever branch ran, WeaponEQ is given the picked-up sidearm's own name, so that
            // sidearm is equipped alone before Akimbocheck runs.
            equippedweapon = "smg";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        if (gunname == "silencedpistol")
        {
            if (WeaponNumber == 2)
            {
                unequip(1);
                gunoff();
                WeaponNumber = 1;
                weaponlist[WeaponNumber - 1] = "silencedpistol";
                Weapon1 = gunname;
                equippedweapon = "Akimbo";

                secondaryequip = 2;




            }
            else
            {


                unequip(1);
                gunoff();
                WeaponNumber = 2;

                equippedweapon = weaponlist[WeaponNumber - 1];
                weaponlist[WeaponNumber - 1] = "silencedpistol";
                Weapon2 = gunname;
                secondaryequip = 0;
            }
            equippedweapon = "silencedpistol";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        if (gunname == "needler")
        {
            if (WeaponNumber == 2)
            {
                unequip(1);
                gunoff();
                WeaponNumber = 1;
                weaponlist[WeaponNumber - 1] = "needler";
                Weapon1 = gunname;
                equippedweapon = "Akimbo";

                secondaryequip = 2;




            }
            else
            {


                unequip(1);
                gunoff();
                WeaponNumber =2;
                weaponlist[WeaponNumber - 1] = "needler";
                equippedweapon = weaponlist[WeaponNumber - 1];
                Weapon2 = gunname;
                secondaryequip = 0;
            }
            equippedweapon = "needler";
            bulletreset();
            wepswitch = true;
            WeaponEQ();

        }

        // A utility replaces the current slot if it is 3 or higher. Otherwise it goes to slot 3,
        // or to slot 2 in the akimbo layout, where every slot after the merged pair has moved down
        // by one.
        if (gunname == "shield")
        {
            if (WeaponNumber >= 3)
            {
                unequip(2);
                weaponlist[WeaponNumber - 1] = "shield";
            }
            else
            {
                if (stat.akimbo == false)
                {
                    WeaponNumber = 3;
                }
                else
                {
                    WeaponNumber = 2;
                }
                equippedweapon = weaponlist[WeaponNumber-1];
                unequip(2);
                weaponlist[WeaponNumber - 1] = "shield";
                
            }

            gunoff();
            equippedweapon = "shield";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        if (gunname == "gravmulti")
        {
            if (WeaponNumber >= 3)
            {
                unequip(2);
                weaponlist[WeaponNumber - 1] = "gravmulti";
            }
            else
            {
                if (stat.akimbo == false)
                {
                    WeaponNumber = 3;
                }
                else
                {
                    WeaponNumber = 2;
                }
                equippedweapon = weaponlist[WeaponNumber-1];
                unequip(2);
                weaponlist[WeaponNumber - 1] = "gravmulti";

            }
            gunoff();
            equippedweapon = "gravmulti";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        if (gunname == "pulseclear")
        {
            if (WeaponNumber >= 3)
            {
                unequip(2);
                weaponlist[WeaponNumber - 1] = "pulseclear";
            }
            else
            {
                if (stat.akimbo == false)
                {
                    WeaponNumber = 3;
                }
                else
                {
                    WeaponNumber = 2;
                }
                equippedweapon = weaponlist[WeaponNumber - 1];
                unequip(2);
                weaponlist[WeaponNumber - 1] = "pulseclear";

            }
            gunoff();
            equippedweapon = "pulseclear";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        if (gunname == "rotateshield")
        {
            if (WeaponNumber >= 3)
            {
                unequip(2);
                weaponlist[WeaponNumber - 1] = "rotateshield";
            }
            else
            {
                if (stat.akimbo == false)
                {
                    WeaponNumber = 3;
                }
                else
                {
                    WeaponNumber = 2;
                }
                equippedweapon = weaponlist[WeaponNumber - 1];
                unequip(2);
                weaponlist[WeaponNumber - 1] = "rotateshield";

            }
            gunoff();
            equippedweapon = "rotateshield";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        // A telenade pickup aims at slot 4 (slot 3 in the akimbo layout) when the current slot is
        // below 3; otherwise it replaces the current slot.
        if (gunname == "telenade")
        {
            if (WeaponNumber >=3)
            {
                unequip(2);
                weaponlist[WeaponNumber - 1] = "telenade";
            }
            else
            {
                if (stat.akimbo == false)
                {
                    WeaponNumber = 4;
                }
                else
                {
                    WeaponNumber = 3;
                }
                equippedweapon = weaponlist[WeaponNumber - 1];
                unequip(2);
                weaponlist[WeaponNumber - 1] = "telenade";
            }

            gunoff();
            equippedweapon = "telenade";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        // Nade, smokenade and pushnade pickups aim at slot 5 (slot 4 in the akimbo layout) when
        // the current slot is below 3; otherwise they replace the current slot.
        if (gunname == "nade")
        {
            if (WeaponNumber >= 3)
            {
                unequip(2);
                weaponlist[WeaponNumber - 1] = "nade";
            }
            else
            {
                if (stat.akimbo == false)
                {
                    WeaponNumber = 5;
                }
                else
                {
                    WeaponNumber = 4;
                }
                equippedweapon = weaponlist[WeaponNumber - 1];
                unequip(2);
                weaponlist[WeaponNumber - 1] = "nade";
            }

            gunoff();
            equippedweapon = "nade";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        if (gunname == "smokenade")
        {
            if (WeaponNumber >= 3)
            {
                unequip(2);
                weaponlist[WeaponNumber - 1] = "smokenade";
            }
            else
            {
                if (stat.akimbo == false)
                {
                    WeaponNumber = 5;
                }
                else
                {
                    WeaponNumber = 4;
                }
                equippedweapon = weaponlist[WeaponNumber - 1];
                unequip(2);
                weaponlist[WeaponNumber - 1] = "smokenade";
            }

            gunoff();
            equippedweapon = "smokenade";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        if (gunname == "pushnade")
        {
            if (WeaponNumber >= 3)
            {
                unequip(2);
                weaponlist[WeaponNumber - 1] = "pushnade";
            }
            else
            {
                if (stat.akimbo == false)
                {
                    WeaponNumber = 5;
                }
                else
                {
                    WeaponNumber = 4;
                }
                equippedweapon = weaponlist[WeaponNumber - 1];
                unequip(2);
                weaponlist[WeaponNumber - 1] = "pushnade";
            }

            gunoff();
            equippedweapon = "pushnade";
            bulletreset();
            wepswitch = true;
            WeaponEQ();
        }

        // Gadget pickups clear and turn off all three movement gadgets, then call weponeq directly
        // with no command. This method already runs on every client as an Rpc.
        if (gunname == "grapple")
        {
            unequip(5);
            gadgetoff();
            Gadget = "grapple";
            bulletreset();
            weponeq(6, 1);
        }

        if (gunname == "booster")
        {
            unequip(5);
            gadgetoff();
            Gadget = "booster";
            bulletreset();
            weponeq(6, 2);
        }

        if (gunname == "boostpad")
        {
            unequip(5);
            gadgetoff();
            Gadget = "boostpad";
            bulletreset();
            weponeq(6, 3);
        }

        // Runs after every pickup, so the layout matches secondaryequip, which the sidearm and
        // primary branches just set.
        Akimbocheck();
    }

   
    /// <summary>
    /// Clears the equipped flag on a group of components. Group 1 covers the primaries and
    /// sidearms, including the Akimbo copies; group 2 covers utilities and throwables; group 5
    /// covers the movement gadgets. Any other number does nothing.
    /// </summary>
    public void unequip(int set)
    {
        switch (set)
        {
            case 1:
                Guns.GetComponentInChildren<Rifle>().equipped = false;
                Guns.GetComponentInChildren<Shotgun>().equipped = false;
                Guns.GetComponentInChildren<Railgun>().equipped = false;
                Guns.GetComponentInChildren<Smg>().equipped = false;
                Guns.GetComponentInChildren<Enforcer>().equipped = false;
                Guns.GetComponentInChildren<Needler>().equipped = false;
                Akimbo.GetComponentInChildren<Smg>().equipped = false;
                Akimbo.GetComponentInChildren<Enforcer>().equipped = false;
                Akimbo.GetComponentInChildren<Needler>().equipped = false;
                break;

            case 2:
                Guns.GetComponentInChildren<Shield>().equipped = false;
                Guns.GetComponentInChildren<GravityMultiplier>().equipped = false;
                Guns.GetComponentInChildren<PulseClear>().equipped = false;
                Guns.GetComponentInChildren<Rotateshield>().equipped = false;
                Guns.GetComponentInChildren<Jump_Nade>().equipped = false;
                Guns.GetComponentInChildren<Grenade>().equipped = false;
                Guns.GetComponentInChildren<Smoke_Nade>().equipped = false;
                Guns.GetComponentInChildren<Push_Nade>().equipped = false;
                break;

            case 5:
                Guns.transform.parent.parent.GetComponentInChildren<Booster>().equipped = false;
                Guns.transform.parent.parent.GetComponentInChildren<Grapplehook>().equipped = false;
                Guns.transform.parent.parent.GetComponentInChildren<Boostpad>().equipped = false;
                break;

            default:
                break;
        }
    }



    /// <summary>
    /// Runs on the server and relays the holster to every client.
    /// </summary>
    [Command]
    void Cmdgunoff()
    {
        Rpcgunoff();
    }

    [ClientRpc]
    void Rpcgunoff()
    {
        gunoff();
    }

    /// <summary>
    /// Local holster: turns off every weapon component under Melee, Guns and Akimbo and clears the
    /// equipped flags on shootieshoot, gogogadget and swordiesword. Movement gadgets stay on. The
    /// soldier is marked unequipped, and checkstate runs after the flags change.
    /// </summary>
    void gunoff()
    {
        // The camera melee flag exists only on the owning client's view, so remote copies skip it.
        if (isLocalPlayer)
        {
            camswitch.melee = false;
        }
        soldier.gunaim.gunequipped = true;
        soldier.gunaim.onlylegs = false;
        soldier.unequipped = true;
        soldier.checkstate();
        shootieshoot.equipped = false;
        gogogadget.equipped = false;
        swordiesword.equipped = false;
        Melee.GetComponentInChildren<Ninjato>().gunoff();
        Guns.GetComponentInChildren<Rifle>().gunoff();
        Guns.GetComponentInChildren<Railgun>().gunoff();
        Guns.GetComponentInChildren<Smg>().gunoff();
        Guns.GetComponentInChildren<Needler>().gunoff();
        Akimbo.GetComponentInChildren<Smg>().gunoff();
        Akimbo.GetComponentInChildren<Needler>().gunoff();
        Akimbo.GetComponentInChildren<Enforcer>().gunoff();
        Guns.GetComponentInChildren<Shotgun>().gunoff();
        Guns.GetComponentInChildren<Shield>().gunoff();
        Guns.GetComponentInChildren<Enforcer>().gunoff();
        Guns.GetComponentInChildren<Jump_Nade>().gunoff();
        Guns.GetComponentInChildren<Grenade>().gunoff();
        Guns.GetComponentInChildren<Smoke_Nade>().gunoff();
        Guns.GetComponentInChildren<Push_Nade>().gunoff();
        Guns.GetComponentInChildren<PulseClear>().gunoff();
        Guns.GetComponentInChildren<GravityMultiplier>().gunoff();
        Guns.GetComponentInChildren<Rotateshield>().gunoff();
    }

    [Command]
    void Cmdakimbogunoff()
    {
        
        Rpcakimbogunoff();
    }

    [ClientRpc]
    void Rpcakimbogunoff()
    {
        akimbogunoff();
    }

    /// <summary>
    /// Turns off only the three left-hand copies under Akimbo. gunoff already turns these off, so
    /// sending both command pairs together repeats this step.
    /// </summary>
    void akimbogunoff()
    {
        Akimbo.GetComponentInChildren<Smg>().gunoff();
        Akimbo.GetComponentInChildren<Enforcer>().gunoff();
        Akimbo.GetComponentInChildren<Needler>().gunoff();

    }

    [Command]
    void Cmdgadgetoff()
    {
        Rpcgadgetoff();
    }

    [ClientRpc]
    void Rpcgadgetoff()
    {
        gadgetoff();
    }

    /// <summary>
    /// Turns off all three movement gadgets under Guns' grandparent, whichever one Gadget names.
    /// </summary>
    void gadgetoff()
    {
        Guns.transform.parent.parent.GetComponentInChildren<Grapplehook>().gunoff();
        Guns.transform.parent.parent.GetComponentInChildren<Booster>().gunoff();
        Guns.transform.parent.parent.GetComponentInChildren<Boostpad>().gunoff();
    }

    /// <summary>
    /// Relays the aim point through the server, so every client's Railgun copy charges toward the
    /// same Vector3.
    /// </summary>
    [Command]
    public void Cmdcharginglaser(Vector3 aimpoint)
    {
        Rpccharginglaser(aimpoint);
    }

    [ClientRpc]
    public void Rpccharginglaser(Vector3 aimpoint)
    {
        Guns.GetComponentInChildren<Railgun>().charging = true;
        Guns.GetComponentInChildren<Railgun>().Aim = aimpoint;
    }

    [Command]
    public void Cmdcharginglaseroff()
    {
        Rpccharginglaseroff();
    }

    /// <summary>
    /// Clears only the charging flag. The last Aim value stays until the next charge sets it again.
    /// </summary>
    [ClientRpc]
    public void Rpccharginglaseroff()
    {
        Guns.GetComponentInChildren<Railgun>().charging = false;
    }
}
