using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : GameTest
    {
        [Fact]
        public void J1_StartUp_WithoutSteam_AsksNameAndMail_ThenLoadsTitle()
        {
            Engine.Load(0);
            Engine.Run(5.1f);
            Assert.True(SteamUnetMiddleman.steam.noclient);
            Assert.Equal("Splash", Scene);
            GameObject mail = GameObject.Find("MailPanel");
            Assert.NotNull(mail);

            mail.transform.Find("EmailInput").GetComponent<Text>().text = "ada@example.org";
            Click("EmailButton");
            Engine.Run(2f);
            Assert.Equal("Splash", Scene);
            Assert.True(mail.activeSelf);

            mail.transform.Find("NameInput").GetComponent<Text>().text = "Ada";
            Click("NameButton");
            Engine.Run(1.1f);
            Assert.Equal("Title_Screen", Scene);
            Assert.Equal("Ada", PlayerPrefs.GetString("PlayerName"));
            Assert.Equal("ada@example.org", PlayerPrefs.GetString("PlayerEmail"));
            NoExceptions();
        }
    }
}
