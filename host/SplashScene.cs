using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>Scene 0: the splash with the Steam start-up and the mail panel that asks for a name
    /// and an e-mail when Steam is not running.</summary>
    public static class SplashScene
    {
        public static void Build()
        {
            GameObject steam = Obj("SteamUnetMiddleman");
            SteamUnetMiddleman middleman = steam.Add<SteamUnetMiddleman>(s => s.AppId = 1);

            GameObject canvas = Obj("Canvas");
            GameObject mail = Obj("MailPanel", canvas.transform, null, false);
            StartSplash splash = Obj("Splash", canvas.transform).Add<StartSplash>(s =>
            {
                s.steamy = middleman;
                s.mailpanel = mail.transform;
            });
            Enterinput input = mail.Add<Enterinput>(e =>
            {
                e.startiestart = splash;
                e.steamy = middleman;
                e.inputname = Text(mail.transform, "NameInput");
                e.inputemail = Text(mail.transform, "EmailInput");
            });
            Button(mail.transform, "NameButton", input.entername);
            Button(mail.transform, "EmailButton", input.enteremail);
        }
    }
}
