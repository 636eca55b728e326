/*
 * Handles a networked player's melee input: a punch, sword slashes chained into a combo, jump and
 * slide attacks, and high or low guard stances. Every instance shows or hides the melee collider
 * to match equipped, but only the local player reads input. Each action plays locally first, then
 * a Command asks the server to send a ClientRpc, and each Rpc returns on the local player so the
 * action is not played twice. The combo count is shared by Update, resetcombo (scheduled with
 * Invoke) and combocooldown.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Melee : NetworkBehaviour
{
    /// <summary>
    /// Seconds left before the next punch; Update lowers it by Time.deltaTime and a press only
    /// punches at zero or below, then sets it to punchrate.
    /// </summary>
    public float punchcd;
    public Transform punchiepunch;
    public float punchrate = 2f;
    public float swordcd;
    public float swordrate = 0.3f;
    public Ninjato ninjatoo;

    public int wepindex = 1;
    /// <summary>
    /// Slashes in the current chain: ATTACK1 and ATTACK2 presses raise it, jump and slide attacks
    /// set it to zero, and resetcombo or the full-combo branch in Update clears it.
    /// </summary>
    public int combo = 0;
    public int combomax = 3;
    /// <summary>
    /// Set to maxcombocd once combo reaches combomax; while it is above zero resetcombo does
    /// nothing, so only the full-combo branch in Update can clear the chain.
    /// </summary>
    public float combocooldown = 0;
    public float maxcombocd = 1;
    public float resetcombospeed = 0.75f;
    /// <summary>
    /// 0 means no guard, 1 the high guard set by GuardH, 2 the low guard set by GuardL.
    /// </summary>
    public int guardstance;
    public bool equipped = false;
    public bool blockstance = false;
    /// <summary>
    /// Hold state of Fire1 and Fire2, read when Guard is pressed to pick the stance.
    /// </summary>
    public bool leftclick = false;
    public bool rightclick = false;

    public Status stat;
    public Soldier_Animator state;
    public Player_Controller pc;
    public PlayerStats pStats;
    public Equipment eq;
    public Transform Aim;
    public Transform meleecolobj;

    void Start()
    {

    }

    void Update()
    {
        // Runs before the isLocalPlayer check, so remote copies also toggle the collider.
        if (!equipped)
        {
            if (meleecolobj.gameObject.activeSelf)
            {
                meleecolobj.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!meleecolobj.gameObject.activeSelf)
            {
                meleecolobj.gameObject.SetActive(true);
            }
        }

        if (isLocalPlayer)
        {
            if (punchcd > 0) {
                punchcd -= 1 * Time.deltaTime;
            }

            if (Input.GetButtonDown("Melee") && punchcd <= 0)
            {
                punchiepunch.gameObject.SetActive(true);
                punchcd = punchrate;
            }
            // Punching needs no weapon. Everything below it needs the sword equipped, or a guard
            // still held after the sword was put away, so that letting go of it ends it.
            if (!equipped && !blockstance) return;

            if (combocooldown > 0)
            {
                combocooldown -= 1 * Time.deltaTime;
            }
            // With combomax 3 and maxcombocd 1, the third slash sets combocooldown to 1; about one
            // second later this branch resets the animation and combo, and CancelInvoke drops any
            // pending resetcombo.
            if (combo >= combomax && combocooldown <= 0)
            {
                state.meleeattack(0);
                combo = 0;
                combocooldown = 0;
                CancelInvoke();
            }

            if (swordcd > 0)
            {
                swordcd -= 1 * Time.deltaTime;
            }

            if (Input.GetButtonDown("Fire1"))
            {
                leftclick = true;
                // Each press restarts the reset timer, even when no attack follows; if no press
                // comes within resetcombospeed (0.75 s), resetcombo ends the chain.
                CancelInvoke();
                Invoke("resetcombo", resetcombospeed);
                if (!blockstance && swordcd <= 0 && combo < combomax)
                {
                    pc.movementcancel = true;
                    // A jump attack needs stat.jump and stat.wasgrounded, a slide attack needs a
                    // slide whose attack is not yet used; if both hold, both attacks run in the
                    // same press.
                    if ((stat.jump && stat.wasgrounded) || (stat.sliding && !stat.slidedone))
                    {
                        if (stat.jump)
                        {
                            stat.wasgrounded = false;
                            combo = 0;
                            JumpATTACK();
                            CmdJumpATTACK();
                        }
                        if (stat.sliding)
                        {
                            stat.slidedone = true;
                            combo = 0;
                            SlideATTACK();
                            CmdSlideATTACK();
                        }
                        // With swordrate 0.3 this gives 0.6 s before the next slash.
                        swordcd = swordrate * 2;
                    }
                    else if (!stat.sliding)
                    {
                        // Marks the slide and jump attacks as used, so this press cannot be
                        // followed by one of them in the same slide or jump.
                        stat.slidedone = true;
                        stat.wasgrounded = false;
                        combo += 1;
                        ATTACK1();
                        // The aim point is sent so remote copies aim the slash at the same place.
                        CmdATTACK1(combo, Aim.position);
                        swordcd = swordrate;
                    }

                    if (combo >= combomax)
                    {
                        combocooldown = maxcombocd;
                    }
                }
                // While guarding, Fire1 switches to the high guard instead of attacking.
                if (blockstance)
                {
                    GuardH();
                    CmdGuardH();
                }
            }

            if (Input.GetButtonDown("Fire2"))
            {
                rightclick = true;
                CancelInvoke();
                Invoke("resetcombo", resetcombospeed);
                if (!blockstance && swordcd <= 0 && combo < combomax)
                {
                    pc.movementcancel = true;
                    // Fire2 has no jump attack, and its slide attack waits swordrate * 4 (1.2 s).
                    if (stat.sliding && !stat.slidedone)
                    {
                        if (stat.sliding)
                        {
                            stat.slidedone = true;
                            combo = 0;
                            SlideATTACK();
                            CmdSlideATTACK();
                        }
                        swordcd = swordrate * 4;
                    }
                    else if (!stat.sliding)
                    {
                        stat.slidedone = true;
                        stat.wasgrounded = false;
                        combo += 1;
                        ATTACK2();
                        // Unlike Fire1, this slash sends no aim point.
                        CmdATTACK2(combo);
                        swordcd = swordrate;
                    }

                    if (combo >= combomax)
                    {
                        combocooldown = maxcombocd;
                    }
                }
                if (blockstance)
                {
                    GuardL();
                    CmdGuardL();
                }
            }

            if (Input.GetButtonUp("Fire1"))
            {
                leftclick = false;
            }

            if (Input.GetButtonUp("Fire2"))
            {
                rightclick = false;
            }


            if (Input.GetButtonDown("Guard"))
            {

                blockstance = true;
                stat.guard = true;
                // If Fire1 and Fire2 are both held, GuardH then GuardL run, ending in the low
                // guard; with neither held the low guard is used.
                if (leftclick)
                {
                    GuardH();
                    CmdGuardH();
                }
                if (rightclick)
                {
                    GuardL();
                    CmdGuardL();
                }

                if (!leftclick && !rightclick)
                {
                    GuardL();
                    CmdGuardL();
                }
            }

            // Besides releasing Guard, the guard also ends if the player dies or eq.WeaponNumber
            // stops being 1.
            if ((Input.GetButtonUp("Guard")) || (blockstance && (pStats.dead || eq.WeaponNumber != 1)))
            {
                blockstance = false;
                stat.guard = false;
                Guardoff();
                CmdGuardoff();
            }

        }
    }

    /// <summary>
    /// Uses the combo field, already raised by Update, while the Rpc uses the count sent with the
    /// Command.
    /// </summary>
    public void ATTACK1()
    {
        ninjatoo.slash1(combo, Aim.position); 
    }   

    [Command]
    public void CmdATTACK1(int combi, Vector3 aimPosition)
    {
        RpcATTACK1(combi, aimPosition);
    }

    [ClientRpc]
    public void RpcATTACK1(int combi, Vector3 aimPosition)
    {
        // The local player already played this slash in ATTACK1.
        if (isLocalPlayer)
            return;

        ninjatoo.slash1(combi, aimPosition);
    }



    public void ATTACK2()
    {
        ninjatoo.slash2(combo);
    }

    [Command]
    public void CmdATTACK2(int combi)
    {
        RpcATTACK2(combi);
    }

    [ClientRpc]
    public void RpcATTACK2(int combi)
    {
        if (isLocalPlayer)
            return;

        ninjatoo.slash2(combi);
    }


    public void JumpATTACK()
    {
        ninjatoo.Jumpslash(7);
    }

    [Command]
    public void CmdJumpATTACK()
    {
        RpcJumpATTACK();
    }

    [ClientRpc]
    public void RpcJumpATTACK()
    {
        if (isLocalPlayer)
            return;

        ninjatoo.Jumpslash(7);
    }

    public void SlideATTACK()
    {
        ninjatoo.Slideslash(8);
    }

    [Command]
    public void CmdSlideATTACK()
    {
        RpcSlideATTACK();
    }

    [ClientRpc]
    public void RpcSlideATTACK()
    {
        if (isLocalPlayer)
            return;

        ninjatoo.Slideslash(8);
    }

    public void GuardH()
    {
        guardstance = 1;
        ninjatoo.Guard(1);
    }

    [Command]
    public void CmdGuardH()
    {
        RpcGuardH();
    }

    /// <summary>
    /// Remote copies never run the input code, so the Rpc also sets blockstance and stat.guard
    /// there.
    /// </summary>
    [ClientRpc]
    public void RpcGuardH()
    {
        if (isLocalPlayer)
            return;

        blockstance = true;
        stat.guard = true;
        guardstance = 1;
        ninjatoo.Guard(1);
    }

    public void GuardL()
    {
        guardstance = 2;
        ninjatoo.Guard(2);
    }

    [Command]
    public void CmdGuardL()
    {
        RpcGuardL();
    }

    [ClientRpc]
    public void RpcGuardL()
    {
        if (isLocalPlayer)
            return;

        blockstance = true;
        stat.guard = true;
        guardstance = 2;
        ninjatoo.Guard(2);
    }

    public void Guardoff()
    {
        guardstance = 0;
        ninjatoo.Guardoff();
    }

    [Command]
    public void CmdGuardoff()
    {
        RpcGuardoff();
    }

    [ClientRpc]
    public void RpcGuardoff()
    {
        if (isLocalPlayer)
            return;

        blockstance = false;
        stat.guard = false;
        guardstance = 0;
        ninjatoo.Guardoff();
    }

    /// <summary>
    /// Unlike the other actions, this method plays the guard hit and sends its own Command.
    /// </summary>
    public void Guardhit()
    {
        ninjatoo.Guardhit();
        CmdGuardhit();
    }

    [Command]
    public void CmdGuardhit()
    { 
        RpcGuardhit();
    }

    [ClientRpc]
    public void RpcGuardhit()
    {
        if (isLocalPlayer)
            return;

        ninjatoo.Guardhit();
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks those calls; it returns while
    /// combocooldown is positive so a full combo keeps its cooldown.
    /// </summary>
    public void resetcombo()
    {
        if (combocooldown > 0) return;

        state.meleeattack(0);
        combo = 0;
        combocooldown = 0;

    }

}
