/*
 * Poses the character through Animator IK on each IK pass. OnAnimatorIK copies aim and movement
 * values from the Animator unless stat.specself is set. It then places the gun, gunlook, soldier
 * model and gadget for either the mirrored shoulder stance or the default one, and picks hand and
 * foot IK targets from speed, equip state and akimbo. Start records the rest positions that the
 * per-pass code offsets from, and oldshoulderpos carries the shoulder position from one pass to
 * the next.
 */
using UnityEngine;


public partial class Gun_Aim : MonoBehaviour
{
    /// <summary>
    /// Read from the Animator's Mouse float. It pitches gunlook, and its sign picks which foot is
    /// shifted.
    /// </summary>
    public float Aim = 0;
    public Animator animator;

    /// <summary>
    /// The fraction of the distance to the shoulder that gunlook covers on each pass.
    /// </summary>
    private float smooth = 0.1f;



    public Transform LHand;

    public Transform RHand;

    public Transform AkimboHand;

    public bool ikActive = true;

    /// <summary>
    /// Set by the mirrored stance. While true, the Fspeed-based posing is skipped and the final
    /// branch's hands-aside pose is used.
    /// </summary>
    public bool turnoff = false;

    /// <summary>
    /// When true, hands leave the full-weight grip targets and take the loose low-weight poses.
    /// </summary>
    public bool gunequipped = false;

    public bool onlylegs;

    public Transform Bulletspawn;

    public Transform gadget;

    public GameObject ItemL;

    public GameObject ItemR;

    public GameObject shoulder;

    public GameObject shoulder2;

    /// <summary>
    /// Read from the Animator's FSpeed float. At 15 or more the sprint pose in the final branch is
    /// used.
    /// </summary>
    public float Fspeed = 0;
    public bool slide = false;
    public bool sprintslide = false;
    public bool jumpB = false;

    public bool falling = false;

    public bool shoulderswitch = false;

    public Status stat;

    public CameraSwitch camswitch;

    public Transform Soldier;

    public Transform gun;
    public Transform gunlook;
    public Transform RightWrist;
    public Transform LeftWrist;

    public bool mirror = false;

    public bool playeridentity = false;

    public Transform LFoot;
    public Transform RFoot;

    private Vector3 gundefault, gunmirror, LHandMirror, RHandMirror, Charmirror, oldshoulderpos, gunlookdefault, gunbob;

    /// <summary>
    /// Rest local positions for the hand targets; each pass either resets the hands to them or
    /// offsets from them.
    /// </summary>
    public Vector3 LHandDefault, RHandDefault;

    // Use this for initialization
    void Start()
    {

        // Needs a MyPlayer_Control on the root object.
        playeridentity = transform.root.GetComponent<MyPlayer_Control>().Identity;
        gundefault = gun.localPosition;
        // The mirrored gun position swaps only x, to the fixed value -0.2, and keeps the start y
        // and z.
        gunmirror = new Vector3(-0.2f, gun.localPosition.y, gun.localPosition.z);

        LHandMirror = new Vector3(-0.39f, -1.44f, -1.28f);
        RHandMirror = new Vector3(0.21f, -1.15f, -1.15f);

        // Keeps the Soldier's start position so the mirrored stance can negate its x and the
        // default stance can restore it.
        Charmirror = Soldier.localPosition;

        // Seeded from shoulder2, but each pass then stores shoulder, so only the first pass
        // measures against shoulder2.
        oldshoulderpos = shoulder2.transform.position;

        gunlookdefault = gunlook.transform.localPosition;

    }



    void OnAnimatorIK(int layerIndex)
    {     
        // While spectating self, the parameters keep their last values and gunlook's pitch is left
        // unchanged.
        if (!stat.specself)
        {
            Aim = animator.GetFloat("Mouse");
            Fspeed = animator.GetFloat("FSpeed");
            slide = animator.GetBool("Slide");
            sprintslide = animator.GetBool("Sprintslide");
            jumpB = animator.GetBool("Jump");
            falling = animator.GetBool("Falling");

            gunlook.localEulerAngles = new Vector3(-Aim, 0, 0);
        }


        gunbob = gunlookdefault + (oldshoulderpos - shoulder.transform.position);




        // The mirrored stance is used only without akimbo.
        if (shoulderswitch && !stat.akimbo)
        {

            turnoff = true;
            float y = gundefault.y - 0.05f;
            float x = gunmirror.x + 0.1f;
            Vector3 gunshoulderpos = new Vector3(x, y, gun.localPosition.z);
            // Lerp with t of 1 returns its second argument, so the gun is set directly. With
            // gunmirror.x at -0.2, that gives x of -0.1, a y 0.05 below rest, and the current z.
            gun.localPosition = Vector3.Lerp(gunmirror, gunshoulderpos, 1);

            

            Soldier.localPosition = new Vector3(-Charmirror.x, Soldier.localPosition.y, Soldier.localPosition.z);

            // A negative x scale of -24 mirrors the model, and the default branch restores 24.
            Soldier.localScale = new Vector3(-24f, Soldier.localScale.y, Soldier.localScale.z);

            // With t of 1 the gadget snaps straight to ItemL's position and rotation.
            gadget.transform.position = Vector3.Lerp(gadget.transform.position, ItemL.transform.position, 1);
            gadget.transform.eulerAngles = Vector3.Lerp(gadget.transform.eulerAngles, ItemL.transform.eulerAngles, 1);

            gadget.transform.localScale = new Vector3(-1, 1, 1);

            // Each pass pulls gunlook a tenth of the way to the shoulder and then shifts it by a
            // fixed local offset. Repeated, the two settle near a point offset from a still
            // shoulder.
            gunlook.transform.position += (shoulder.transform.position - gunlook.transform.position) * smooth;

            gunlook.transform.localPosition = gunlook.transform.localPosition - new Vector3(0.01f, 0f, 0.012f);

        }
        else
        {
            // The default stance raises the gun 0.05 above rest and keeps its rest x.
            float y = gundefault.y + 0.05f;
            float x = gundefault.x;
            Vector3 gunshoulderpos = new Vector3(x, y, gun.localPosition.z);
            gun.localPosition = Vector3.Lerp(gundefault, gunshoulderpos, 1);

            Soldier.localPosition = new Vector3(Charmirror.x, Soldier.localPosition.y, Soldier.localPosition.z);

            Soldier.localScale = new Vector3(24, Soldier.localScale.y, Soldier.localScale.z);

            gadget.transform.position = Vector3.Lerp(gadget.transform.position, ItemL.transform.position, 1);
            gadget.transform.eulerAngles = Vector3.Lerp(gadget.transform.eulerAngles, ItemL.transform.eulerAngles, 1);
            gadget.transform.localScale = new Vector3(1, 1, 1);

            gunlook.transform.position += (shoulder.transform.position - gunlook.transform.position) * smooth;

            gunlook.transform.localPosition = gunlook.transform.localPosition - new Vector3(0.01f, 0f, 0.012f);


        }



        // Normal posing needs Fspeed below 15 and no mirrored stance; otherwise the final else
        // places the hands aside.
        if (Fspeed < 15 && !turnoff)
        {


            // Feet get IK only when standing or walking on the ground: not sliding, jumping or
            // falling.
            if (ikActive && Fspeed < 15 && !slide && !sprintslide && !jumpB && !falling)
            {
                if (Aim > 0 && !stat.specself)
                {


                    // The z offset is -0.0016 times Aim, so Aim 10 gives -0.016. Only the foot
                    // matching Aim's sign moves, and Aim 0 moves neither.
                    Vector3 newroot = new Vector3(0.0049f, -0.003f, (-0.0008f * (Aim * 2)));
                    RFoot.localPosition = Vector3.Lerp(RFoot.localPosition, newroot, 1);
                }
                if (Aim < 0 && !stat.specself)
                {
                    Vector3 newroot = new Vector3(0.0049f, -0.003f, (-0.0008f * (Aim * 2)));
                    LFoot.localPosition = Vector3.Lerp(LFoot.localPosition, newroot, 1);
                }


                // A weight of 0.01 lets the foot targets pull only slightly against the animation.
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0.01f);
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0.01f);

                animator.SetIKPosition(AvatarIKGoal.LeftFoot, LFoot.position);
                animator.SetIKPosition(AvatarIKGoal.RightFoot, RFoot.position);
            }





            // Unity's bool conversion on animator skips hand IK when it is unassigned or
            // destroyed. onlylegs also skips hand IK.
            if (animator && !onlylegs)
            {
                // With IK on and no gun equipped, both hands grip their targets at full weight.
                if (ikActive && !gunequipped)
                {
                    animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);

                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);

                    // The right-hand rotation is set before the stance branches; the branches
                    // below may set it again.
                    animator.SetIKRotation(AvatarIKGoal.RightHand, RHand.rotation);

                    if (shoulderswitch && !stat.akimbo)
                    {
                        animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0);
                        animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);

                        animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
                        animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);
                    }

                    // Target transforms are reset to their rest local positions first, so their
                    // world positions follow the current body pose.
                    if (!shoulderswitch && !stat.akimbo)
                    {

                        LHand.localPosition = LHandDefault;
                        RHand.localPosition = RHandDefault;

                        animator.SetIKPosition(AvatarIKGoal.LeftHand, LHand.position);
                        animator.SetIKRotation(AvatarIKGoal.LeftHand, LHand.rotation);
                        animator.SetIKPosition(AvatarIKGoal.RightHand, RHand.position);
                        animator.SetIKRotation(AvatarIKGoal.RightHand, RHand.rotation);
                    }

                    // With akimbo, the left hand follows AkimboHand instead of LHand.
                    if (stat.akimbo)
                    {
                        RHand.localPosition = RHandDefault;
                        animator.SetIKPosition(AvatarIKGoal.LeftHand, AkimboHand.position);
                        animator.SetIKRotation(AvatarIKGoal.LeftHand, AkimboHand.rotation);
                        animator.SetIKPosition(AvatarIKGoal.RightHand, RHand.position);
                        animator.SetIKRotation(AvatarIKGoal.RightHand, RHand.rotation);
                    }
                }
                else if (Fspeed == 0)
                {
                    LHand.localPosition = new Vector3(LHandDefault.x - 2, LHandDefault.y - 1, LHandDefault.z - 1);
                    RHand.localPosition = new Vector3(RHandDefault.x + 1.5f, RHandDefault.y - 5, RHandDefault.z + 3);


                    animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0.01f);
                    animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);

                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0.03f);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);

                    animator.SetIKPosition(AvatarIKGoal.LeftHand, LHand.position);
                    animator.SetIKPosition(AvatarIKGoal.RightHand, RHand.position);

                    if (Aim > 0 && !stat.specself)
                    {

                        Vector3 newroot = new Vector3(0.02f, -0.003f, (-0.0008f * (Aim * 2)));
                        RFoot.localPosition = Vector3.Lerp(RFoot.localPosition, newroot, 1);
                    }
                    if (Aim < 0 && !stat.specself)
                    {
                        Vector3 newroot = new Vector3(-0.02f, -0.003f, (-0.0008f * (Aim * 2)));
                        LFoot.localPosition = Vector3.Lerp(LFoot.localPosition, newroot, 1);
                    }

                    animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0.01f);
                    animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0.01f);

                    animator.SetIKPosition(AvatarIKGoal.LeftFoot, LFoot.position);
                    animator.SetIKPosition(AvatarIKGoal.RightFoot, RFoot.position);

                }
                else
                {
                    // Moving below sprint speed: the hands drop slightly, and both feet are set to
                    // a fixed local z of -0.04 with a 0.005 weight.
                    LHand.localPosition = new Vector3(LHandDefault.x - 1, LHandDefault.y - 2, LHandDefault.z);
                    RHand.localPosition = new Vector3(RHandDefault.x + 0.2f, RHandDefault.y - 2, RHandDefault.z);
                    
                    animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0.01f);
                    animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);

                    animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0.01f);
                    animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);

                    animator.SetIKPosition(AvatarIKGoal.LeftHand, LHand.position);
                    animator.SetIKPosition(AvatarIKGoal.RightHand, RHand.position);


                    LFoot.localPosition = new Vector3(0f, 0f, -0.04f);
                    RFoot.localPosition = new Vector3(0f, 0f, -0.04f);


                    animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 0.005f);
                    animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 0.005f);

                    animator.SetIKPosition(AvatarIKGoal.LeftFoot, LFoot.position);
                    animator.SetIKPosition(AvatarIKGoal.RightFoot, RFoot.position);

                }



            }
        }
        else
        {
            // Sprint or mirrored stance: the hands are pushed outward, and no foot IK is set in
            // this pass.
            LHand.localPosition = new Vector3(LHandDefault.x - 5, LHandDefault.y - 2, LHandDefault.z);
            RHand.localPosition = new Vector3(RHandDefault.x + 2, RHandDefault.y, RHandDefault.z);

            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0.01f);
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0);

            animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0.01f);
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);

            animator.SetIKPosition(AvatarIKGoal.LeftHand, LHand.position);
            animator.SetIKPosition(AvatarIKGoal.RightHand, RHand.position);
        }

        // Stored last so the next pass measures shoulder movement since this one.
        oldshoulderpos = shoulder.transform.position;

    }
}
