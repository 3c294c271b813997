/*
 * Drives the main menu scene through the shared host harness and checks what it shows, what it
 * prints and which engine statics it changes. Each test starts from the state the Play base
 * constructor sets up: a fresh output buffer, cleared server routes and a restarted host. Commands
 * go through Run, which fails the test if the host rejects one. Results are read back from the
 * printed log, from the rendered screen text, or from engine statics such as Time.timeScale and
 * AudioListener.volume.
 */
using System.Text;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void OpeningTheMenuAsksForItsAdHidesTheWindowsAndSetsTheScreen()
    {
        // Time scale is forced to zero first, so the last assertion proves that loading the menu
        // sets it back to one.
        Time.timeScale = 0;
        Engine.Load("MainMenu");
        // adsOff is set on the freshly loaded menu before the wait, yet the interstitial request
        // below is still expected to be printed.
        Find<mainmenu>().adsOff = true;
        // The short wait lets the loaded scene run its startup before the screen and the log are
        // inspected.
        Run("wait 0.02");
        Assert.Contains("ad: INTERSTITIAL intervalmainmenu", Printed);
        Assert.DoesNotContain("ExitWindow", Screen);
        Assert.DoesNotContain("RateWindow", Screen);
        Assert.DoesNotContain("RemoveAds", Screen);
        Assert.Equal(ScreenOrientation.LandscapeLeft, UnityEngine.Screen.orientation);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheVolumeButtonTurnsSoundOffAndOn()
    {
        // Two clicks check the toggle: the first mutes the listener and swaps to the off sprite,
        // and the second restores full volume and the on sprite.
        Run("click Volume");
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("[Volume sprite off]", Screen);
        Run("click Volume");
        Assert.Equal(1, AudioListener.volume);
        Assert.Contains("[Volume sprite on]", Screen);
    }

    [Fact]
    public void PlayAsksForAnAdAndOpensCharacterSelect()
    {
        Run("click Play");
        Assert.Contains("ad: INTERSTITIAL intervalselectchar", Printed);
        // StartsWith checks that character select replaced the menu as the current scene.
        Assert.StartsWith("scene InAppurchase", Screen);
    }

    [Fact]
    public void TheExitDialogLocksTheMenuUntilClosedAndYesQuits()
    {
        Run("click Exit");
        Assert.Contains("window ExitWindow", Screen);
        Assert.Contains("[Play disabled] [More disabled] [Rate disabled] [Exit disabled]", Screen);
        // With the dialog open, clicking the disabled Play must not change the scene.
        Run("click Play");
        Assert.DoesNotContain("scene InAppurchase", Screen);
        Run("click No");
        Assert.DoesNotContain("ExitWindow", Screen);
        Assert.Contains("[Play] [More] [Rate] [Exit]", Screen);
        // Back is a second way to close the dialog, and it must also re-enable all four buttons.
        Run("click Exit", "click Back");
        Assert.Contains("[Play] [More] [Rate] [Exit]", Screen);
        // later and ratewind1 are called directly on the menu component: after later the dialog
        // shows while Play and More stay enabled, and ratewind1 disables Play again.
        Find<mainmenu>().later();
        Assert.Contains("window ExitWindow", Screen);
        Assert.Contains("[Play] [More]", Screen);
        Find<mainmenu>().ratewind1();
        Assert.Contains("[Play disabled]", Screen);
        // Yes is checked only by the engine's quit flag.
        Run("click Yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LinksOpenTheirUrls()
    {
        // The three link buttons are clicked in one run, and each must print its own open url
        // line.
        Run("click Rate", "click More", "click Facebook");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.lorletor.policehillcriminalchase", Printed);
        Assert.Contains("open url: https://play.google.com/store/apps/dev?id=DEVELOPER_ID", Printed);
        Assert.Contains("open url: https://www.facebook.com/lorletor", Printed);
    }

    [Fact]
    public void EscapeAsksForAnAdAndCallsOnExit()
    {
        Run("key Escape");
        Assert.Contains("ad: INTERSTITIAL intervalexitgame", Printed);
        Assert.Contains("android: currentActivity.onExit()", Printed);
    }

    [Fact]
    public void RemoveAdsIsRefusedByBillingAndOnlyANoAdsPurchaseRemovesAds()
    {
        // Without a completed purchase, the remove ads button only prints the refusal.
        Run("click RemoveAds");
        Assert.Contains("ads hasn't removed", Printed);
        // The log is cleared so the checks below see only what the two purchases print.
        Clear();
        // A product id other than the no-ads one must not print the removal message.
        Find<IAPController>().PurchaseSuccess("coins_100");
        Assert.DoesNotContain("ads removed", Printed);
        Find<IAPController>().PurchaseSuccess("com.game.no_ads");
        Assert.Contains("ads removed", Printed);
    }

    [Fact]
    public void ShareSendsATextIntentThroughTheActivity()
    {
        // Share builds a send intent with plain text carrying the store link and starts it through
        // the current activity, each step printed as an android call.
        Run("click Share");
        Assert.Contains("android: android.content.Intent.setAction(android.content.Intent.ACTION_SEND)", Printed);
        Assert.Contains("android: android.content.Intent.setType(text/plain)", Printed);
        Assert.Contains("android: android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, https://play.google.com/store/apps/details?id=com.lorletor.policehillcriminalchase)", Printed);
        Assert.Contains("android: currentActivity.startActivity(android.content.Intent)", Printed);
    }

    [Fact]
    public void ThePromoButtonsShowARandomRecordBelowTheCountAndOpenItsLink()
    {
        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 64, 0, 0, 0, 32 };
        // The links file gives a count of one, and the titles file holds two records split by ^
        // with fields split by |. Both buttons are expected to show the chase record, numbered 0
        // and so below the count, and only its icon is served.
        Server.routes["http://www.promo.example/links.txt"] = ("", Encoding.ASCII.GetBytes("1"));
        Server.routes["http://www.promo.example/titles.txt"] = ("", Encoding.ASCII.GetBytes(
            "1|Other|http://store.example/other|http://www.promo.example/other.png^0|Chase|http://store.example/chase|http://www.promo.example/icon.png"));
        Server.routes["http://www.promo.example/icon.png"] = ("", png);
        // The host is restarted after the routes exist, since the constructor started it while
        // they were empty.
        Host.Start();
        // The longer wait gives the promo downloads time to finish.
        Run("wait 0.1");
        Assert.Contains("[Promo1 sprite sprite 64x32] [Promo2 sprite sprite 64x32]", Screen);
        Run("click Promo2");
        Assert.Contains("open url: http://store.example/chase", Printed);
    }

    [Fact]
    public void ThePromoButtonsHideWhenThePromoServerCannotBeReached()
    {
        // No promo routes are set here, so the loopback server answers 404 for every promo file.
        Run("wait 0.1");
        Assert.DoesNotContain("Promo1", Screen);
        Assert.DoesNotContain("Promo2", Screen);
    }
}
