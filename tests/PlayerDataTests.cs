/*
 * Checks the static helpers for spending, sprite names and stage rules against the shared
 * DataManager.ins. Each test seeds only the fields it needs, such as jewels, hero ratings or
 * watched-story sets, and then reads the helpers' answers, which come from that same instance.
 */
using Xunit;

public class PlayerDataTests
{
    public PlayerDataTests()
    {
        // xUnit builds a new test-class instance for each fact, so this runs before every test and
        // drops jewels or story marks written by earlier ones.
        DataManager.ins = new DataManager();
    }

    [Fact]
    public void SpendMoneySpendsJewelsOnlyWhenEnoughAreHeld()
    {
        DataManager.ins.jewel = 100;
        PResult spent = JavisSpend.SpendMoney(ItemType.Jem, 60);
        Assert.True(spent.isSuccess);
        Assert.Equal(40, DataManager.ins.jewel);

        // After spending 60 of 100, the balance is 40, so asking for 41 is exactly one more than
        // is held.
        PResult lacking = JavisSpend.SpendMoney(ItemType.Jem, 41);
        Assert.False(lacking.isSuccess);
        Assert.Equal(PResultCode.JEM_LACK, lacking.code);
        Assert.Equal(DicMsg.ToMsg(20171), lacking.msg);
        // A failed spend must leave the balance untouched at 40.
        Assert.Equal(40, DataManager.ins.jewel);

        // Gold is not handled by this helper, so it gets the UNKNOWN result and a fixed message.
        PResult other = JavisSpend.SpendMoney(ItemType.Gold, 1);
        Assert.Equal(PResultCode.UNKNOWN, other.code);
        Assert.Equal("This item cannot be spent.", other.msg);
    }

    [Fact]
    public void SpriteNamesComeFromTheTablesAndThePlayersHeroes()
    {
        // GetHeroRatingSmall(4) is expected to follow the rating stored here for hero 4.
        DataManager.ins.heroRatings[4] = 3;
        Assert.Equal("icon_face_4", JavisSpriteName.GetHeroFaceSmall(4));
        Assert.Equal("battle_bot_portrait_frame_common", JavisSpriteName.GetRatingFrame(1));
        // Rating 0 gives the legend frame, not the common one.
        Assert.Equal("battle_bot_portrait_frame_legend", JavisSpriteName.GetRatingFrame(0));
        Assert.Equal("book_detail_rank_a", JavisSpriteName.GetRankIcon(2));
        Assert.Equal("battle_bot_portrait_frame_hero", JavisSpriteName.GetHeroRatingSmall(4));
        Assert.Equal("relic_icon_crown", JavisSpriteName.GetRelicSpriteName(2));
        Assert.Equal("book_ic_job_mage", JavisUI.HeroClassToUiSpriteName(4));
        Assert.Equal("icon_class_tanker", JavisUI.HeroClassToUiSpriteName(7));
    }

    [Fact]
    public void StageRulesFollowTheTablesAndTheWatchedStories()
    {
        Assert.True(JavisStage.IsBossStage(20));
        Assert.False(JavisStage.IsBossStage(21));
        Assert.Equal(30, JavisStage.GetStageMax());

        // Watching rebirth story 1 puts the allowed boss stage at 20; stage 20 itself is not a
        // loop stage, but 21 is.
        DataManager.ins.watchedRebirthScenarios.Add(1);
        Assert.Equal(20, JavisStage.GetCanStoryRebirthStage());
        Assert.Equal(20, JavisStage.GetMaxStageByBoss());
        Assert.True(JavisStage.IsLoopStage(21));
        Assert.False(JavisStage.IsLoopStage(20));
    }

    [Fact]
    public void TheLockLiftsOnlyWhenBothFinalStoriesAreWatchedAndThenNoStageLoops()
    {
        // With only boss story 3 watched, the lock stays on. It lifts only once rebirth story 3 is
        // also watched, and then stage 31 no longer loops, gives no enemy stars, and no rebirth
        // stage is offered.
        DataManager.ins.watchedBossScenarios.Add(3);
        Assert.True(JavisStage.IsStageLockByScenario());

        DataManager.ins.watchedBossScenarios.Clear();
        DataManager.ins.watchedRebirthScenarios.Add(3);
        Assert.True(JavisStage.IsStageLockByScenario());
        Assert.True(JavisStage.IsLoopStage(31));

        DataManager.ins.watchedBossScenarios.Add(3);
        Assert.False(JavisStage.IsStageLockByScenario());
        Assert.False(JavisStage.IsLoopStage(31));
        Assert.Equal(0, JavisStage.LoopStageToEnemyStar(31));
        Assert.Equal(0, JavisStage.GetCanStoryRebirthStage());
    }

    [Fact]
    public void EnemyStarCountsWholeBlocksOfTenPastTheAllowedBossStage()
    {
        // Worked values: 10 and 19 give 0, 20 gives 1 and 30 gives 2, so the count rises only at
        // each full ten.
        Assert.Equal(0, JavisStage.LoopStageToEnemyStar(19));
        Assert.Equal(0, JavisStage.LoopStageToEnemyStar(10));
        Assert.Equal(1, JavisStage.LoopStageToEnemyStar(20));
        Assert.Equal(2, JavisStage.LoopStageToEnemyStar(30));
    }
}
