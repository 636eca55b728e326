/*
 * Drives the local player with simulated input and checks speeds, stamina, body shape and camera
 * against worked numbers. Landed hosts a match and waits until the player is grounded with its
 * spawn protection gone, then one more second, so each test starts at rest on the floor. Stick
 * sets an axis and its same-named button together. Tap holds and then releases over two frames, so
 * two Taps register as two separate presses. Tests release what they hold once their measure is
 * done.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MovementTests : GameTest
    {
        /// <summary>Hosts a match and waits until the local player has spawned, fallen to the floor
        /// and lost its spawn protection.</summary>
        internal static GameObject Landed(System.Action atTitle = null)
        {
            // atTitle passes through to Match.Host so a caller can act on the title screen. The
            // wait is limited to 10 s, and the extra second lets the landing settle.
            GameObject player = Spawned(Match.Host("Ada", atTitle));
            Player_Controller pc = player.GetComponent<Player_Controller>();
            Assert.True(Engine.RunUntil(() => pc.grounded && player.GetComponent<Status>().spawnprotection <= 0f, 10f));
            Engine.Run(1f);
            return player;
        }

        /// <summary>Holds the stick (the axis and its button) at a value, 0 letting go.</summary>
        internal static void Stick(string axis, float value)
        {
            Engine.Axis(axis, value);
            // The button is held whenever the value is nonzero, so Stick(axis, 0) releases both
            // the axis and the button.
            Engine.Button(axis, value != 0f);
        }

        static void Tap(string button, float axis)
        {
            // Each half of the tap gets its own frame so the game sees a press and then a release.
            Stick(button, axis);
            Engine.Step();
            Stick(button, 0f);
            Engine.Step();
        }

        [Fact]
        public void J7_Movement_SprintMovesAndDrainsStamina_TheMouseTurnsThePlayer_TheCameraFollows()
        {
            GameObject player = Landed();
            Player_Controller pc = player.GetComponent<Player_Controller>();
            Transform t = player.transform;
            Vector3 start = t.position;
            float stamina = pc.Stamina;

            // Forward with Run held: 16 units a second, 10 stamina a second.
            Stick("Vertical", 1f);
            // Run must be held together with forward to sprint.
            Engine.Button("Run", true);
            Engine.Run(1f);
            // At 16 units a second, one second moves 15.8 to 16.4 units in +z and drains 9.8 to
            // 10.2 stamina.
            Assert.InRange(t.position.z - start.z, 15.8f, 16.4f);
            Assert.InRange(stamina - pc.Stamina, 9.8f, 10.2f);
            Assert.True(player.GetComponent<Status>().sprint);
            Assert.Equal(16f, pc.soldier.anim.GetFloat("FSpeed"));
            Engine.Button("Run", false);
            Stick("Vertical", 0f);
            Engine.Step();

            // The mouse turns the body (4 * sensitivity 5 / 2 = 10 degrees); walking follows the facing.
            Engine.Axis("Mouse X", 4f);
            // A single frame of Mouse X = 4 turns the body, and the mouse is zeroed at once so no
            // later frame turns it further.
            Engine.Step();
            Engine.Axis("Mouse X", 0f);
            Assert.Equal(10f, t.eulerAngles.y, 3);
            Vector3 before = t.position;
            Stick("Vertical", 1f);
            Engine.Run(0.5f);
            Vector3 walked = t.position - before;
            // In 0.5 s the walk covers 5 units, which is 10 a second. Its heading, atan2(x, z) in
            // degrees, matches the 10-degree facing.
            Assert.InRange(walked.magnitude, 4.9f, 5.1f);
            Assert.Equal(10f, (float)(System.Math.Atan2(walked.x, walked.z) * 180 / System.Math.PI), 2);

            // The camera pivot keeps to the head, a little below and in front of it.
            Transform head = t.Find("Player/Soldier/Hips/Abdomen/Spine/Chest/Head"), pivot = t.Find("Player/MainCam/Pivot");
            // The expected pivot is the head plus (0, -0.1, 0.1) rotated by the body, within 0.01.
            Assert.True(Vector3.Distance(head.position + t.rotation * new Vector3(0f, -0.1f, 0.1f), pivot.position) < 0.01f);

            // A burst's sideways recoil turns the body, with the mouse still.
            float yaw = t.eulerAngles.y;
            Engine.Button("Fire1", true);
            Engine.Run(0.5f);
            Engine.Button("Fire1", false);
            Engine.Run(0.5f);
            // After half a second of Fire1 and half a second at rest, the yaw has changed even
            // though the mouse was idle.
            Assert.NotEqual(yaw, t.eulerAngles.y, 2);
            NoExceptions();
        }

        [Fact]
        public void Stamina_SprintEmptiesIt_ThenNoSprintNorSlide_ItRefillsAfterAPause()
        {
            GameObject player = Landed();
            Player_Controller pc = player.GetComponent<Player_Controller>();
            Stick("Vertical", 1f);
            Engine.Button("Run", true);
            Engine.Step();
            // Sprint holds until stamina runs out within 12 s. Stamina ends below zero rather than
            // at it, and the speed falls back to the walking 10.
            Assert.True(Engine.RunUntil(() => !pc.sprinttrue, 12f));
            Assert.True(pc.Stamina < 0f);
            Assert.Equal(10f, pc.vermovementSpeed);

            // A slide needs 20 stamina: the crouch key is refused.
            Press("Crouch");
            // With stamina below zero, the crouch press is refused.
            Assert.False(pc.crouch);
            Stick("Vertical", 0f);
            Engine.Button("Run", false);
            float empty = pc.Stamina;
            Engine.Run(0.7f);
            // Stamina stays fixed for 0.7 s after letting go, starts rising by 0.9 s, and then
            // gains about 20 in the next second.
            Assert.Equal(empty, pc.Stamina);
            Engine.Run(0.2f);
            float refilling = pc.Stamina;
            Assert.True(refilling > empty);
            Engine.Run(1f);
            Assert.InRange(pc.Stamina - refilling, 19.5f, 20.5f);
            NoExceptions();
        }

        [Fact]
        public void CrouchKey_SlidesOutOfAWalk_ThenCrouches_PressedAgainStandsUp()
        {
            GameObject player = Landed();
            Player_Controller pc = player.GetComponent<Player_Controller>();
            CharacterController cc = player.GetComponent<CharacterController>();
            Transform t = player.transform;
            float standing = t.position.y, stamina = pc.Stamina;
            Stick("Vertical", 1f);
            Engine.Step();
            float z = t.position.z;
            Press("Crouch");
            // Crouch pressed while walking starts a slide that costs 5 stamina.
            Assert.True(pc.slide);
            Assert.Equal(stamina - 5f, pc.Stamina, 3);
            Engine.Run(0.5f);
            // The slide adds 10 units a second to the walk for half a second; then the crouch walk is 6.
            Assert.False(pc.slide);
            Assert.True(pc.crouch);
            Assert.Equal(6f, pc.vermovementSpeed);
            Assert.InRange(t.position.z - z, 9.7f, 10.1f);
            // Crouched, the controller is 2 tall with its centre at (0.13, -0.1, 0.13). Standing,
            // it is 2.3 with centervalue, and the feet return to the standing height within 0.001.
            Assert.Equal(2f, cc.height, 3);
            Assert.True(Vector3.Distance(new Vector3(0.13f, -0.1f, 0.13f), cc.center) < 0.001f);
            Stick("Vertical", 0f);
            // Crouch pressed again with the stick released stands the player up within two steps.
            Press("Crouch");
            Engine.Step(2);
            Assert.False(pc.crouch);
            Assert.Equal(2.3f, cc.height, 3);
            Assert.Equal(pc.centervalue, cc.center);
            Assert.Equal(standing, t.position.y, 3);
            NoExceptions();
        }

        [Fact]
        public void Dashes_DoubleTapSideways_RunWithBack_Go25PerSecond_Cost10()
        {
            GameObject player = Landed();
            Player_Controller pc = player.GetComponent<Player_Controller>();
            Transform t = player.transform;
            float stamina = pc.Stamina;
            Vector3 start = t.position;
            Tap("Horizontal", 1f);
            Tap("Horizontal", 1f);
            // Two taps right make a right dash, which shows in both the flag and the animator's
            // DashR.
            Assert.True(pc.dashR);
            Assert.True(pc.soldier.anim.GetBool("DashR"));
            Engine.Run(0.5f);
            Assert.False(pc.dash);
            // In 0.5 s the dash covers 4 to 4.3 units and costs 10 stamina, and the dash flag has
            // cleared.
            Assert.InRange(t.position.x - start.x, 4f, 4.3f);
            Assert.Equal(stamina - 10f, pc.Stamina, 3);

            start = t.position;
            // Back and Run held together for one frame start a back dash. In 0.3 s it carries 4 to
            // 4.3 units toward -z, bringing the total spent to 20.
            Stick("Vertical", -1f);
            Engine.Button("Run", true);
            Engine.Step();
            Stick("Vertical", 0f);
            Engine.Button("Run", false);
            Assert.True(pc.dashB);
            Engine.Run(0.3f);
            Assert.InRange(t.position.z - start.z, -4.3f, -4f);
            Assert.Equal(stamina - 20f, pc.Stamina, 3);

            // Bob's side dash, whose animator flag reaches the host, plays his copy's dash particles.
            Player_Controller bobs = Join("Bob", t.position + new Vector3(10f, 0f, 0f)).GetComponent<Player_Controller>();
            // The 6 s run lets the joined copy settle before its flag is set.
            Engine.Run(6f);
            // Setting the animator bool directly stands for the flag arriving from the other
            // client. One step later, the copy plays dashparticleL.
            bobs.soldier.anim.SetBool("DashR", true);
            Engine.Step();
            Assert.True(bobs.dashparticleL.isPlaying);
            NoExceptions();
        }

        [Fact]
        public void Jump_RisesAgainstGravity_LandingRestoresTheStandingShape_AfterAFallItSounds()
        {
            GameObject player = Landed();
            Player_Controller pc = player.GetComponent<Player_Controller>();
            CharacterController cc = player.GetComponent<CharacterController>();
            Transform t = player.transform;
            float floor = t.position.y, top = floor;
            Press("Jump");
            Assert.True(pc.jump);
            // At take-off the controller centre moves to (0.13, -0.1, 0.13).
            Assert.Equal(new Vector3(0.13f, -0.1f, 0.13f), cc.center);
            // top keeps the highest y reached while the jump flag holds, for up to 3 s.
            Assert.True(Engine.RunUntil(() => { top = Mathf.Max(top, t.position.y); return !pc.jump; }, 3f));
            // 25 up, gravity 9.81 * 4.5 a second: about 7.8 units high in frames of 0.02 s.
            Assert.InRange(top - floor, 7.7f, 7.9f);
            Engine.Run(0.2f);
            // 0.2 s after the jump ends, the player is back at floor height within 0.01. The
            // centre is restored and the land sound is in the AudioSource's played list.
            Assert.Equal(floor, t.position.y, 2);
            Assert.Equal(pc.centervalue, cc.center);
            Assert.Contains(pc.land_sound, player.GetComponent<AudioSource>().played);
            NoExceptions();
        }

        [Fact]
        public void GravityMultiplier_SlamsThePlayerDown_ItsStunHoldsItForFallheightOver100Seconds()
        {
            GameObject player = Landed();
            Player_Controller pc = player.GetComponent<Player_Controller>();
            Status stat = player.GetComponent<Status>();
            Transform t = player.transform;
            float floor = t.position.y;
            Press("Jump");
            Engine.Run(0.3f);
            // 0.3 s into the jump, the gravity multiplier command brings the player to the floor
            // within two steps and plays the landing particles.
            pc.Cmdgravitymultiplier();
            Engine.Step(2);
            Assert.Equal(floor, t.position.y, 2);
            Assert.True(stat.landparticles.isPlaying);

            float z = t.position.z;
            // Stun time is fallheight / 100, so 150 gives 1.5 s. At 1.4 s the player is still
            // held, moving under 0.3 in z. By 1.9 s the stun is over and the player walks more
            // than 2.
            pc.Cmdstun(150f);
            Stick("Vertical", 1f);
            Engine.Run(1.4f);
            Assert.True(stat.stunned);
            Assert.True(stat.stunnedparticles.isPlaying);
            Assert.True(t.position.z < z + 0.3f);
            z = t.position.z;
            Engine.Run(0.5f);
            Assert.False(stat.stunned);
            Assert.False(stat.stunnedparticles.isPlaying);
            Assert.True(t.position.z > z + 2f);
            NoExceptions();
        }

        [Fact]
        public void WallJump_JumpAgainInTheAirAgainstAWall_KicksAwayAndUp_Costs10()
        {
            GameObject player = Landed();
            Player_Controller pc = player.GetComponent<Player_Controller>();
            Transform t = player.transform;
            // Placed at x = 58.5; moving right then carries the player past 58.8 in the air.
            t.position = new Vector3(58.5f, t.position.y, 0f);
            Engine.Run(0.5f);
            float stamina = pc.Stamina;
            Press("Jump");
            Stick("Horizontal", 1f);
            Assert.True(Engine.RunUntil(() => t.position.x > 58.8f, 1f));
            Vector3 at = t.position;
            // A second Jump in the air, with the stick held right, sets walljumpright and
            // gravityvel 35 and costs 10 stamina.
            Press("Jump");
            Assert.True(pc.walljumpright);
            Assert.Equal(35f, pc.gravityvel);
            Assert.Equal(stamina - 10f, pc.Stamina, 3);
            // Kicked off at 12 a second, less the 1 that the held stick may bend it.
            Engine.Run(0.3f);
            // 12 a second for 0.3 s gives 3.6 units back toward -x, and the held stick allows down
            // to 3.4. The rise is more than 8.
            Assert.InRange(at.x - t.position.x, 3.4f, 3.6f);
            Assert.True(t.position.y > at.y + 8f);
            NoExceptions();
        }

        [Fact]
        public void Escape_HeldOpensTheMenuAndFreesTheCursor_ReleasedClosesAndLocksIt()
        {
            GameObject player = Landed();
            Player_Controller pc = player.GetComponent<Player_Controller>();
            // Escape is held, not tapped: the menu stays open only while the key is down.
            Engine.Key(KeyCode.Escape, true);
            Engine.Step();
            Assert.True(pc.quitmenu.gameObject.activeSelf);
            Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
            Assert.True(Cursor.visible);
            // Movement and the mouse look stop while the menu is open.
            Stick("Vertical", 1f);
            Engine.Axis("Mouse X", 4f);
            Vector3 at = player.transform.position;
            Engine.Run(0.2f);
            // With the menu open, 0.2 s of forward stick and mouse leave the position and yaw
            // unchanged.
            Assert.Equal(at, player.transform.position);
            Assert.Equal(0f, player.transform.eulerAngles.y);
            // Releasing Escape closes the menu and locks and hides the cursor again.
            Engine.Key(KeyCode.Escape, false);
            Engine.Axis("Mouse X", 0f);
            Engine.Step();
            Assert.False(pc.quitmenu.gameObject.activeSelf);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Cursor.visible);
            NoExceptions();
        }

        [Fact]
        public void Pov_SwitchesToFirstPersonAndBack()
        {
            GameObject player = Landed();
            CameraSwitch cs = player.GetComponent<CameraSwitch>();
            Press("POV");
            // First person hides the head, puts the camera at (0, 0.153, 0.11) and its child at
            // zero.
            Assert.True(cs.fpscam);
            Assert.False(cs.Head.gameObject.activeSelf);
            Assert.Equal(new Vector3(0f, 0.153f, 0.11f), cs.Cam.transform.localPosition);
            Assert.Equal(Vector3.zero, cs.Camchild.transform.localPosition);
            // The step between the two POV presses keeps them separate. The second press takes 1 s
            // to bring the camera back to (0.72, 0.58, -4).
            Engine.Step();
            Press("POV");
            Engine.Run(1f);
            Assert.False(cs.fpscam);
            Assert.True(cs.Head.gameObject.activeSelf);
            Assert.True(Vector3.Distance(new Vector3(0.72f, 0.58f, -4f), cs.Cam.transform.localPosition) < 0.01f);
            NoExceptions();
        }

        [Fact]
        public void Fire2_AimsIn_NarrowsTheView_HalvesTheSlidersSensitivity()
        {
            GameObject player = Landed();
            CameraSwitch cs = player.GetComponent<CameraSwitch>();
            Camera cam = cs.Camchild.GetComponent<Camera>();
            // The sensitivity slider of the quit menu's options, while Escape is held.
            Engine.Key(KeyCode.Escape, true);
            Engine.Step();
            // The options button and slider are used while Escape is still held, because the menu
            // is open only then.
            player.transform.Find("HUD/QuitMenu/OptionsButton").GetComponent<Button>().onClick.Invoke();
            player.transform.Find("HUD/QuitMenu/Quickoptions/Sensitivity").GetComponent<Slider>().value = 8f;
            Engine.Key(KeyCode.Escape, false);
            Engine.Step();
            Engine.Axis("Mouse X", 1f);
            Engine.Step();
            // With sensitivity 8, one frame of Mouse X = 1 turns 1 x 8 / 2 = 4 degrees.
            Assert.Equal(4f, player.transform.eulerAngles.y, 3);
            Engine.Axis("Mouse X", 0f);
            Engine.Button("Fire2", true);
            Engine.Run(0.5f);
            // Half a second of aiming narrows the view to 35 and moves the camera to (0.72, 0.214,
            // -0.53).
            Assert.Equal(35f, cam.fieldOfView, 2);
            Assert.True(Vector3.Distance(new Vector3(0.72f, 0.214f, -0.53f), cs.Cam.transform.localPosition) < 0.01f);
            Engine.Axis("Mouse X", 1f);
            Engine.Step();
            // While aiming, the same input adds only 2 degrees (4 to 6), half of 4.
            Assert.Equal(6f, player.transform.eulerAngles.y, 3);
            Engine.Axis("Mouse X", 0f);
            Engine.Button("Fire2", false);
            Engine.Step();
            // One step after release the view is still below 60. 0.5 s later it is back at 60 and
            // the camera returns to the shoulder.
            Assert.True(cam.fieldOfView < 60f);
            Engine.Run(0.5f);
            Assert.Equal(60f, cam.fieldOfView, 2);
            Assert.True(Vector3.Distance(new Vector3(0.72f, 0.58f, -4f), cs.Cam.transform.localPosition) < 0.1f);
            NoExceptions();
        }

        [Fact]
        public void ShoulderSwap_MirrorsTheCameraAndTheSoldier_AndSwapsTheDashSides()
        {
            GameObject player = Landed();
            CameraSwitch cs = player.GetComponent<CameraSwitch>();
            Player_Controller pc = player.GetComponent<Player_Controller>();
            Transform model = player.transform.Find("Player/Soldier/Digital_Soldier");
            // The soldier model's x scale starts at 24. The swap negates it and moves the camera
            // to x = -0.72.
            Assert.Equal(24f, model.localScale.x);
            Press("Shoulderswitch");
            Engine.Run(1f);
            Assert.Equal(-0.72f, cs.Cam.transform.localPosition.x, 2);
            Assert.Equal(-24f, model.localScale.x);
            float x = player.transform.position.x;
            Tap("Horizontal", 1f);
            Tap("Horizontal", 1f);
            // After the swap, a double tap right sets dashL and still carries the player more than
            // 3 units toward +x in 0.3 s.
            Assert.True(pc.dashL);
            Engine.Run(0.3f);
            Assert.True(player.transform.position.x > x + 3f);
            // Through first person and back, the mirrored shoulder returns with its dash sides.
            Press("POV");
            Engine.Step();
            Press("POV");
            // After first person and back, the camera returns to the mirrored side, and a right
            // double tap still gives dashL.
            Engine.Run(1f);
            Assert.Equal(-0.72f, cs.Cam.transform.localPosition.x, 2);
            Tap("Horizontal", 1f);
            Tap("Horizontal", 1f);
            Assert.True(pc.dashL);
            Press("Shoulderswitch");
            Engine.Run(1f);
            // A second swap restores the model's scale to 24.
            Assert.Equal(24f, model.localScale.x);
            NoExceptions();
        }
    }
}
