using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : GameTest
    {
        [Fact]
        public void J1_StartUp_WithoutSteam_AsksNameAndMail_ThenLoadsTitle()
        {
            // Loads scene 0 and advances the clock a little past five seconds. The asserts that
            // follow pin the state this reaches with no Steam client: the splash is still open and
            // the mail panel is up.
            Engine.Load(0);
            Engine.Run(5.1f);
            Assert.True(SteamUnetMiddleman.steam.noclient);
            Assert.Equal("Splash", Scene);
            GameObject mail = GameObject.Find("MailPanel");
            Assert.NotNull(mail);

            // Only the e-mail is filled, so pressing its button must not leave the splash: two
            // more seconds pass and the panel stays active.
            mail.transform.Find("EmailInput").GetComponent<Text>().text = "ada@example.org";
            Click("EmailButton");
            Engine.Run(2f);
            Assert.Equal("Splash", Scene);
            Assert.True(mail.activeSelf);

            // Once the name is also set, the next press reaches the title scene within a second,
            // and both values are stored under the PlayerPrefs keys PlayerName and PlayerEmail.
            mail.transform.Find("NameInput").GetComponent<Text>().text = "Ada";
            Click("NameButton");
            Engine.Run(1.1f);
            Assert.Equal("Title_Screen", Scene);
            Assert.Equal("Ada", PlayerPrefs.GetString("PlayerName"));
            Assert.Equal("ada@example.org", PlayerPrefs.GetString("PlayerEmail"));
            NoExceptions();
        }

        /// <summary>The start program as a player types into it: an empty name is asked again, and
        /// play ends at the hub's refused code check with no match hosted.</summary>
        [Fact]
        public void Start_AsksAgainForAnEmptyName_AndPlayEndsAtTheRefusedHubCheck()
        {
            // The working directory and the console reader and writer are process-wide, so they
            // are saved here and restored in the finally block even if Main throws. The temp
            // directory is deleted together with whatever the program wrote into it.
            string cwd = Directory.GetCurrentDirectory();
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            string dir = Directory.CreateTempSubdirectory("game-start").FullName;
            int code;
            try
            {
                Directory.SetCurrentDirectory(dir);
                // The first line is empty, so the first round lacks a value and must be asked
                // again. The next lines give a name and the e-mail, and the last one is the play
                // command.
                Console.SetIn(new StringReader("\nada@example.org\nAda\nada@example.org\nplay\n"));
                Console.SetOut(output);
                code = Host.Program.Main(new string[0]);
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
                Directory.SetCurrentDirectory(cwd);
                Directory.Delete(dir, true);
            }
            // Exit code 0 is expected even though play stops at the refused hub check. The output
            // must end with the refusal line, and afterwards no server is active and no object is
            // tagged MyPlayer.
            Assert.Equal(0, code);
            Assert.Contains("Both a name and an e-mail are needed.", output.ToString());
            Assert.Contains("Player Ada <ada@example.org>", output.ToString());
            Assert.EndsWith("code check was refused (no answer from its code page), so no match is searched, created or joined." + Environment.NewLine, output.ToString());
            Assert.Equal("Mainframe", Scene);
            Assert.False(NetworkServer.active);
            Assert.Null(GameObject.FindWithTag("MyPlayer"));
        }
    }
}
