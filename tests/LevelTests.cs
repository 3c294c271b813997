using MadLevelManager;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    static PlayerControl Character() => Find<PlayerControl>();

    [Fact]
    public void ALevelButtonLoadsTheGameplaySceneWithItsArguments()
    {
        Run("click Play", "click Play", "click Level 3");
        Assert.StartsWith("scene Gameplay", Screen);
        Assert.Equal("A3", MadLevel.arguments);
        Assert.Contains("350分完成任务", Screen);
    }

    [Theory]
    [InlineData(1, 150, "150分")]
    [InlineData(3, 350, "350分")]
    [InlineData(11, 600, "950分")]
    [InlineData(20, 650, "1500分")]
    public void ALevelStartsWithItsTimerMissionPositionAndTheChosenCharacter(int level, float timer, string mission)
    {
        gameplay game = Level(level, 2);
        Assert.Equal(timer, game.MyTimer);
        Assert.Contains("window StartWindow: Mission=\"摧毁能摧毁的一切，" + mission, Screen);
        Assert.Contains("character Character2 at (" + (level - 1) * 200 + ".00, 0.00, 0.00)", Screen);
        Assert.False(Named("Character0").activeSelf);
        Assert.Contains("ad: BANNER bannergame", Printed);
    }

    [Fact]
    public void OkStartsTheLevelAndTheAttackButtonsRollTheAttackAd()
    {
        Level(1);
        Run("click OK");
        Assert.DoesNotContain("StartWindow", Screen);
        Assert.Contains("window Canvas: [Attack1] [Attack2]", Screen);
        for (int i = 0; i < 50; i++) Run("click Attack2");
        int ads = Count(Printed, "intervalattack");
        Assert.InRange(ads, 1, 49);
    }

    [Fact]
    public void TheTimerRunsOnlyAfterOkAndItsEndShowsTheFailWindowOnce()
    {
        PlayerPrefs.SetInt("TotalScore", 321);
        Level(1);
        Run("wait 200");
        Assert.DoesNotContain("FailWindow", Screen);
        Run("click OK", "wait 148");
        Assert.Contains("Timer=\"1\"", Screen);
        Assert.DoesNotContain("FailWindow", Screen);
        Run("wait 1.5", "wait 1");
        Assert.Contains("window FailWindow: Total=\"321\"", Screen);
        Assert.Equal(1, Count(Printed, "intervalmissionfail"));
        Assert.Equal(0, Time.timeScale);
        Run("key Escape");
        Assert.DoesNotContain("PauseWindow", Screen);
    }

    [Fact]
    public void PropsCiviliansAndThrownCarsScore()
    {
        gameplay game = Level(1);
        game.Lamposttrig = true;
        Run("wait 0.02");
        Assert.Contains("Score=\"6\"", Screen);
        game.civildead = true;
        Run("wait 0.02");
        game.ForcTrig = true;
        Run("wait 0.02");
        Assert.Equal(27, game.levelsore);
        Assert.Contains("Score=\"27\"", Screen);
    }

    [Fact]
    public void ReachingTheExactTargetWinsTheLevel()
    {
        PlayerPrefs.SetInt("TotalScore", 1000);
        MadLevelProfile.SetCompleted("Level 1", false);
        gameplay game = Level(1);
        Run("click OK");
        game.levelsore = 149;
        Run("wait 0.1");
        Assert.DoesNotContain("intervalmissionclear", Printed);
        game.levelsore = 150;
        Run("wait 0.02");
        Assert.Contains("ad: INTERSTITIAL intervalmissionclear", Printed);
        Assert.Contains("sound: win", Printed);
        Assert.True(MadLevelProfile.IsCompleted("Level 1"));
        Run("wait 1.4");
        Assert.Contains("shown: Camera1,", Screen);
        Run("wait 0.2");
        Assert.Contains("shown: Camera2,", Screen);
        Run("wait 3.5");
        Assert.Contains("window SuccessWindow: Total=\"1400\"", Screen);
        Assert.Equal(1400, PlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void PauseShowsOnlyWhenNoOtherWindowDoesAndResumeUndoesIt()
    {
        Level(1);
        Run("click Pause");
        Assert.DoesNotContain("PauseWindow", Screen);
        Run("click OK", "click Pause");
        Assert.Contains("window PauseWindow", Screen);
        Assert.Equal(0, Time.timeScale);
        Run("click Resume");
        Assert.DoesNotContain("PauseWindow", Screen);
        Assert.Equal(1, Time.timeScale);
        Run("key Escape", "wait 1");
        Assert.Contains("window PauseWindow", Screen);
        Assert.Contains("Timer=\"149\"", Screen);
    }

    [Fact]
    public void NextLoadsTheNextLevelOnceWonElseTheLevelSelectScreen()
    {
        Level(1).levelsore = 150;
        Run("click OK", "wait 5.1", "click Next", "wait 2.1");
        Assert.Equal("A2", MadLevel.arguments);
        Assert.Contains("250分", Screen);
        Run("click OK", "key Escape", "click Next", "click Resume", "wait 2.1");
        Assert.StartsWith("scene Madlevel", Screen);
        Level(20).levelsore = 1500;
        Run("click OK", "wait 5.1", "click Next", "wait 2.1");
        Assert.StartsWith("scene Madlevel", Screen);
    }

    [Fact]
    public void HomeRestartAndRateButtons()
    {
        gameplay game = Level(4);
        Run("click OK", "click Pause", "click Restart");
        Assert.NotSame(game, Find<gameplay>());
        Assert.Contains("window StartWindow", Screen);
        Assert.Equal("A4", MadLevel.arguments);
        game = Find<gameplay>();
        game.Rate1();
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.lorletor.policehillcriminalchase", Printed);
        Clear();
        game.NoRate();
        game.RateButton();
        Assert.Contains("open url:", Printed);
        Assert.False(game.RateWind.enabled);
        Assert.True(game.Startcanvas.enabled);
        Run("click Pause", "click OK", "click Pause", "click Home");
        Assert.StartsWith("scene MainMenu", Screen);
    }

    [Fact]
    public void WASDRunAndTurnTheCharacter()
    {
        Level(1);
        Run("click OK", "key W 60");
        Assert.Contains("Character0 plays run", Printed);
        Assert.Contains("at (0.00, 0.00, 5.00) facing (0.00, 0.00, 1.00) clip idle", Screen);
        Run("key S 60", "key D 60");
        Assert.Equal(0, Character().transform.position.z, 3);
        Assert.Contains("facing (0.50, 0.00, 0.87)", Screen);
        Run("key A 60");
        Assert.Contains("facing (0.00, 0.00, 1.00)", Screen);
        Engine.Load("Gameplay");
        Named("Character0").GetComponent<PlayerControl>().walkIsDefault = true;
        Run("wait 0.02", "click OK", "key W 60");
        Assert.Contains("at (0.00, 0.00, 1.00)", Screen);
    }

    [Fact]
    public void AttacksPlayTheirClipOneAtATime()
    {
        Level(1);
        Run("click OK", "key Fire1");
        Assert.Contains("Character0 plays attack", Printed);
        Assert.Contains("sound: roar", Printed);
        Assert.True(Character().Forced.activeSelf);
        Run("key t");
        Assert.DoesNotContain("attack3", Printed);
        Run("wait 1.5");
        Assert.False(Character().Forced.activeSelf);
        Run("key t");
        Assert.Contains("Character0 plays attack3", Printed);
        Run("wait 1", "key Fire2");
        Assert.Contains("Character0 plays attack2", Printed);
        Level(1);
        Run("click OK", "key Fire1");
        Assert.Equal(2, Count(Printed, "plays attack\n"));
    }

    [Fact]
    public void DyingPlaysTheDeathClipOnceAndIgnoresInput()
    {
        Level(1);
        Run("click OK");
        Character().Die();
        Character().Die();
        Assert.Equal(1, Count(Printed, "plays die once"));
        Run("key W 30");
        Assert.Contains("at (0.00, 0.00, 0.00) facing (0.00, 0.00, 1.00) clip die", Screen);
        Run("wait 1");
        Assert.Contains("clip idle", Screen);
    }

    [Fact]
    public void TheFirstHitSmashesAPropAndTheNextPushesIt()
    {
        Level(1);
        Run("click OK", "hit Lampost1");
        Rigidbody body = Named("Lampost1").GetComponent<Rigidbody>();
        Assert.Equal(1, body.drag);
        Assert.False(body.isKinematic);
        Assert.Contains("Instantiate BrokenLamp(Clone)", Printed);
        Assert.Contains("sound: street", Printed);
        Run("hit Lampost1");
        Assert.Contains("Score=\"6\"", Screen);
        Assert.True(body.velocity.z > 0);
    }

    [Theory]
    [InlineData("PayPhone1", "BrokenPayPhone", "payphone", 6)]
    [InlineData("Bench1", "BrokenBench", "wood", 6)]
    [InlineData("Umbrella1", "BrokenUmbrella", null, 6)]
    [InlineData("Leaves1", null, "leaves", 6)]
    [InlineData("Hydrant1", null, "hydrant", 6)]
    [InlineData("ParkedCar1", null, "car", 6)]
    [InlineData("Box1", "BrokenNewzbox", "payphone", 6)]
    public void EachPropLayerHasItsBrokenPrefabAndSound(string prop, string prefab, string sound, int score)
    {
        gameplay game = Level(1);
        Run("click OK");
        Clear();
        Run("hit " + prop);
        Assert.Equal(prefab != null, Printed.Contains("Instantiate " + prefab + "(Clone)"));
        Assert.Equal(sound != null, Printed.Contains("sound: " + sound + "\n"));
        Assert.Equal(score, game.levelsore);
    }

    [Fact]
    public void CiviliansPatrolFleeAndDieWithinReachOfAnAttack()
    {
        Level(1);
        Run("click OK", "wait 1");
        Assert.Equal("Run", Named("Civilian2").GetComponent<Animator>().state);
        Assert.Equal("Walk", Named("Civilian3").GetComponent<Animator>().state);
        Assert.True(Named("Civilian3").transform.position.x > 2);
        Run("click Attack1");
        Assert.Equal("Die", Named("Civilian1").GetComponent<Animator>().state);
        Assert.Contains("sound: scream", Printed);
        Assert.DoesNotContain("Attack1", Screen);
        Run("wait 2.6");
        Assert.Equal(1, Count(Printed, "sound: scream"));
        Assert.DoesNotContain("Civilian1", Screen);
        Assert.Contains("Civilian2", Screen);
        Assert.Contains("Score=\"20\"", Screen);
        Assert.Contains("[Attack1]", Screen);
    }

    [Fact]
    public void Attack2ThrowsTheCarsWithinReach()
    {
        gameplay game = Level(1);
        Run("click OK", "click Attack2");
        Vector3 thrown = Named("Car1").GetComponent<Rigidbody>().velocity;
        Assert.Equal(50, thrown.x);
        Assert.Equal(0.3, thrown.y / thrown.x, 3);
        Assert.Equal(0, Named("Car2").GetComponent<Rigidbody>().velocity.x);
        Run("wait 1.1");
        Assert.False(Find<JoystickEvent>().attacktrig2);
        Assert.Equal(1, game.levelsore);
        Run("wait 5");
        Assert.DoesNotContain("Car1", Screen);
        Assert.Contains("Car2", Screen);
    }

    [Fact]
    public void IKPutsTheLeftHandOnItsTarget()
    {
        Level(1);
        Run("wait 0.1");
        Animator animator = Character().GetComponent<Animator>();
        Assert.Equal(Character().GetComponent<IKScript>().LHandPos1.position, animator.ikPositions[AvatarIKGoal.LeftHand]);
        Assert.Equal(0.5f, animator.ikWeights[AvatarIKGoal.LeftHand]);
    }

    [Fact]
    public void TheSecondLayerWeightFallsAndRisesAtPoint7PerSecond()
    {
        Level(1);
        Animator animator = Character().GetComponent<Animator>();
        Run("wait 0.02");
        float start = animator.layerWeights[1];
        Run("wait 1");
        Assert.Equal(start - 0.7f, animator.layerWeights[1], 1);
        Run("wait 1");
        Assert.Equal(0.4f, animator.layerWeights[1], 1);
    }
}
