/*
 * Drives the game end to end through the host, with one fact for each job the player sees: scene
 * flow, waves and boss music, tower damage, each spell gesture, the cooldown overlay, the shop,
 * kill rewards and wave progression. Each test starts from the title with Host.Start or Play.Game.
 * Gestures are given in world units, which Play converts to screen pixels. Time moves only through
 * Host.Wait or Play.WaitUntil, so each assertion sees exactly the frames that ran before it. As
 * the assertions show, scene 0 is the title, 1 is the game and 2 is game over.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, played through the host.</summary>
public class JobTests
{
    [Fact]
    public void TitleStartsTheGameAndGameOverLeadsBackToTitleOrAgain()
    {
        Host.Start(1);
        Assert.Equal(0, Scenes.current);
        Host.Click("startButton");
        Assert.Equal(1, Scenes.current);
        // The game scene has run its first frame before it is clicked or shown.
        Host.Click("shopClosed");
        Assert.NotNull(GameObject.Find("shopOpened"));
        // Loads the game-over scene directly, without losing a round, so each of its two buttons
        // is checked from the same starting point.
        Engine.LoadScene(2);
        Host.Click("playAgainButton");
        Assert.Equal(1, Scenes.current);
        // Play again must start a fresh game with 150 money and full tower health, even though the
        // shop was opened in the round before.
        Assert.Contains("money 150\ntower health 100/100\n", Host.Show());
        Engine.LoadScene(2);
        Host.Click("titleButton");
        Assert.Equal(0, Scenes.current);
    }

    [Fact]
    public void WavesComeWithTheirBannerAndTheBossWaveWithItsMusic()
    {
        Play.Game();
        // With waveCount at 4, the next wave is the fifth, which the banner names "Wave 5"; 5.1 s
        // is long enough for it to begin.
        Play.Spawner.waveCount = 4;

        // Console output is captured only during this wait, so the music stop and start lines must
        // be written as the boss wave starts.
        string output = Play.Output(() => Host.Wait(5.1f));
        Assert.Equal("Wave 5 \n incoming", Play.All<fade>().Single().text.text);
        // Wave five brings exactly one boss spawner, and the live enemies include both a boss and
        // ordinary enemies.
        Assert.Single(Play.All<bossSpawnerController>());
        Assert.Contains(Play.All<enemyController>(), e => e.isBossEnemy);
        Assert.Contains(Play.All<enemyController>(), e => !e.isBossEnemy);
        Assert.Contains("music stop event:/music/game", output);
        Assert.Contains("music start event:/music/boss", output);
    }

    [Fact]
    public void EnemiesReachingTheTowerHurtItUntilTheGameIsOver()
    {
        Play.Game();
        towerController tower = Play.Get<towerController>("tower");
        // Gives enemies up to 40 s of game time to reach the tower; the health slider must then
        // mirror currentHealth, and the animator's hit flag must be set.
        Assert.True(Play.WaitUntil(() => tower.currentHealth < 100, 40));
        Assert.Equal(tower.currentHealth, tower.healthSlider.value);
        Assert.True(tower.GetComponent<Animator>().GetBool("hit"));
        // At 1 health the next hit ends the tower, which must switch to scene 2 within another 40
        // s.
        tower.currentHealth = 1;
        Assert.True(Play.WaitUntil(() => Scenes.current == 2, 40));
    }

    [Fact]
    public void TapCastsAirThatDamagesAndKnocksBack()
    {
        Play.Game(waves: false);
        // A tap at world point (2, 1.5) casts a single air gust that travels toward larger x.
        Play.Tap(2, 1.5f);
        Transform gust = Play.All<airMagicController>().Single().transform;
        Assert.True(Play.WaitUntil(() => gust.position.x > 1.5f, 2));
        // The enemy appears in the gust's way and meets it on its first frame.
        enemyController enemy = Play.Enemy(gust.position.x + 0.2f);
        Assert.True(enemy.knockback);
        Assert.Equal(90, enemy.currentHealth);
        float x = enemy.transform.position.x;
        Host.Wait(0.5f);
        Assert.True(enemy.transform.position.x > x);
    }

    [Fact]
    public void HoldCastsAFireBeamThatBurnsTouchingEnemiesUntilRelease()
    {
        Play.Game(waves: false);
        // The beam needs fire level 1; the enemy at x -2 stands in the beam held from (-1, 2).
        Play.Upgrades.fireUpgrade = 1;
        enemyController enemy = Play.Enemy(-2);
        Play.Down(-1, 2);
        Host.Wait(0.5f);
        Assert.Single(Play.All<fireMagicController>());
        Assert.True(enemy.currentHealth < 100);
        Assert.True(enemy.GetComponent<statusEffekt>().fire);
        // After release, 0.1 s is enough for the beam object to be gone and for the character's
        // isMagicActive to clear.
        Host.Up();
        Host.Wait(0.1f);
        Assert.Empty(Play.All<fireMagicController>());
        Assert.False(Play.Character.isMagicActive);
    }

    [Fact]
    public void SwipeRightCastsAnIceOrbThatBurstsOnTheNextTapIntoIceOrFreeze()
    {
        Play.Game(waves: false);
        enemyController enemy = Play.Enemy(-1);
        statusEffekt status = enemy.GetComponent<statusEffekt>();
        // Ice level 3 leaves the enemy iced but not frozen, while level 5 freezes it; the same
        // enemy is reused, so the 3 s wait at the end of each pass separates the two rounds.
        foreach (var (level, frozen) in new[] { (3, false), (5, true) })
        {
            Play.Upgrades.iceUpgrade = level;
            // A drag from x -4 to -2 at height 2 is a swipe right; it leaves exactly one orb,
            // which bursts on the tap at (0, 6).
            Play.Down(-4, 2);
            Play.Move(-2, 2);
            Host.Up();
            Assert.Single(Play.All<iceMagicController>());
            Host.Wait(0.5f);
            int health = enemy.currentHealth;
            Play.Tap(0, 6);
            Assert.Equal(frozen, status.freeze);
            Assert.True(status.ice || frozen);
            // At both levels the burst costs 5 health and leaves at least one ice field, and the
            // character's iceMagicActive is cleared.
            Assert.Equal(health - 5, enemy.currentHealth);
            Assert.NotEmpty(Play.All<iceFieldController>());
            Assert.False(Play.Character.iceMagicActive);
            Host.Wait(3);
        }
        // None of these gestures may also cast an air gust, even though a tap alone does.
        Assert.Empty(Play.All<airMagicController>());
    }

    [Fact]
    public void DragLeftAimsEarthAlongTheDotsAndItsLandingHitsEnemiesNearby()
    {
        Play.Game(waves: false);
        Play.Upgrades.earthUpgrade = 1;
        // The enemy at x 4 is in the landing area, and the one at x -1.5 is outside it.
        enemyController near = Play.Enemy(4), far = Play.Enemy(-1.5f);
        // Press at the wand and drag left and down; after 0.4 s the aim shows 10 active dots, and
        // the host's printout lists them.
        Play.Down(-5.5f, 1.5f);
        Play.Move(-7.5f, -0.6f);
        Host.Wait(0.4f);
        Transform trajectory = GameObject.Find("Trajectory").transform;
        Assert.Equal(10, Enumerable.Range(0, trajectory.childCount).Count(i => trajectory.GetChild(i).gameObject.activeSelf));
        Assert.Contains("dots ", Host.Show());
        // The second dot is kept so the flight can be checked against the drawn path: 0.3 s after
        // launch, the boulder must be within 0.1 units of it.
        Vector3 dot = trajectory.GetChild(1).position;
        Host.Up();
        Host.Wait(0.02f);
        // Release must remove every dot within one frame.
        Assert.Equal(0, trajectory.childCount);
        earthMagicController boulder = Play.All<earthMagicController>().Single();
        Host.Wait(0.3f);
        Assert.InRange(Vector2.Distance(boulder.transform.position, dot), 0, 0.1f);
        Assert.True(Play.WaitUntil(() => !Play.Alive(boulder), 3));
        // Earth level 1 takes 20 health from the enemy at x 4 and leaves the one at -1.5 at 100.
        Assert.Equal(80, near.currentHealth);
        Assert.Equal(100, far.currentHealth);
        Assert.False(Play.Character.earthMagicActive);
    }

    [Fact]
    public void CooldownOverlayCountsDownAndClears()
    {
        // Play.Game has already waited 4.1 s, so fire's cooldown, counted from time 0, is ready
        // before the hold.
        Play.Game(waves: false);
        Play.Upgrades.fireUpgrade = 1;
        GameObject button = GameObject.Find("fireButton");
        TMP_Text text = button.transform.GetChild(0).GetComponent<TMP_Text>();
        Play.Down(0, 2);
        Host.Wait(0.4f);
        Host.Up();
        // One second after release the label shows "2" and the fill is between 0.55 and 0.7; 2.5 s
        // later the label is hidden and the fill is 0, so the cooldown ends within that span.
        Host.Wait(1);
        Assert.True(text.gameObject.activeSelf);
        Assert.Equal("2", text.text);
        Assert.InRange(button.GetComponent<Image>().fillAmount, 0.55f, 0.7f);
        Host.Wait(2.5f);
        Assert.False(text.gameObject.activeSelf);
        Assert.Equal(0, button.GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void OpenShopStopsSpellsUntilClosed()
    {
        Play.Game(waves: false);
        // Clicking shopClosed swaps it for shopOpened; while the shop is open, a tap that would
        // cast a gust casts nothing.
        Host.Click("shopClosed");
        Assert.NotNull(GameObject.Find("shopOpened"));
        Assert.Null(GameObject.Find("shopClosed"));
        Play.Tap(0, 5);
        Assert.Empty(Play.All<airMagicController>());
        Host.Click("shopClose");
        Assert.Null(GameObject.Find("shopOpened"));
        Play.Tap(0, 5);
        Assert.Single(Play.All<airMagicController>());
    }

    [Fact]
    public void SelectingATileShowsItsNextLevelAndLocksBuyingWhenMoneyIsShort()
    {
        Play.Game(waves: false);
        Host.Click("shopClosed");
        // Money equal to the cost is enough: 50 against fire's 50 keeps the button usable, while
        // 49 locks it once ice is selected.
        Play.Upgrades.currentMoney = 50;
        Host.Click("fire");
        Assert.Equal("Fire Novice: unlocks the fire beam. Hold to cast it.\n", Play.Get<TMP_Text>("descriptionText").text);
        Assert.Equal("50", Play.Get<TMP_Text>("cost").text);
        Assert.True(Play.Get<Button>("buyButton").interactable);
        Play.Upgrades.currentMoney = 49;
        Host.Click("ice");
        Assert.StartsWith("Ice Novice", Play.Get<TMP_Text>("descriptionText").text);
        Assert.False(Play.Get<Button>("buyButton").interactable);
    }

    [Fact]
    public void BuyingPaysEachLevelsCostUntilTheTileIsMaxed()
    {
        Play.Game(waves: false);
        // 1200 is 50 + 100 + 200 + 350 + 500, so the last purchase leaves exactly 0; each pass
        // checks the shown cost, the deduction and the new title.
        Play.Upgrades.currentMoney = 1200;
        Host.Click("shopClosed");
        Host.Click("air");
        foreach (var (cost, title) in new[] { (50, "Novice"), (100, "Mage"), (200, "Archmage"), (350, "Ascended"), (500, "Maxed") })
        {
            Assert.Equal(cost.ToString(), Play.Get<TMP_Text>("cost").text);
            int money = Play.Upgrades.currentMoney;
            Host.Click("buyButton");
            Assert.Equal(money - cost, Play.Upgrades.currentMoney);
            Assert.Equal("Air " + title, Play.Get<TMP_Text>("airTitle").text);
        }
        // After five purchases the tile is at level 5, its description reads as maxed, and it
        // can't be bought again.
        Assert.Equal(5, Play.Upgrades.airUpgrade);
        Assert.Equal("Air is maxed.\n", Play.Get<TMP_Text>("descriptionText").text);
        Assert.False(Play.Get<Button>("buyButton").interactable);
    }

    [Fact]
    public void KillsEarnMoneyThatTheMoneyTextShows()
    {
        Play.Game(waves: false);
        enemyController enemy = Play.Enemy(2);
        // At 10 health, the gust's 10 damage seen in the tap test kills the enemy; money goes from
        // 150 to 165, so this kill earns 15, and the extra 0.02 s frame lets the money text catch
        // up.
        enemy.currentHealth = 10;
        Play.Tap(2, 1.5f);
        Assert.True(Play.WaitUntil(() => !Play.Alive(enemy), 2));
        Host.Wait(0.02f);
        Assert.Equal(165, Play.Upgrades.currentMoney);
        Assert.Equal("165", Play.Get<TMP_Text>("money").text);
    }

    [Fact]
    public void AnEnemyInTheDeathZoneIsGoneAndTheNextWaveComes()
    {
        Play.Game();
        (Play.Spawner.waves[0].count, Play.Spawner.waves[0].minWait, Play.Spawner.waves[0].maxWait) = (1, 8, 8);
        Assert.True(Play.WaitUntil(() => Play.All<enemyController>().Length == 1, 6));
        enemyController enemy = Play.All<enemyController>().Single();
        // At x 11 the enemy is in the death zone, and within 0.1 s nothing tagged Enemy remains.
        enemy.transform.position = new Vector3(11, 1.5f, 0);
        Host.Wait(0.1f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        // The next wave waits for this one to end its pause after the last group, longer than the cooldown.
        Assert.False(Play.WaitUntil(() => Play.Spawner.waveCount == 2, 9));
        // Within two more seconds, wave 2 must have started and spawned.
        Assert.True(Play.WaitUntil(() => Play.Spawner.waveCount == 2 && Play.All<enemyController>().Length > 0, 2));
    }

    [Fact]
    public void TheEleventhWaveRepeatsWithEnemies()
    {
        Play.Game();
        // waveCount 10 selects waves[10], cut to one enemy at a time; the test destroys the
        // enemies and expects the counter to reach 12 with enemies still coming, so play continues
        // past the eleventh wave.
        Play.Spawner.waveCount = 10;
        (Play.Spawner.waves[10].count, Play.Spawner.waves[10].maxEnemiesAtOnce) = (1, 1);
        Assert.True(Play.WaitUntil(() => Play.All<enemyController>().Length > 0, 6));
        foreach (enemyController enemy in Play.All<enemyController>()) Object.Destroy(enemy.gameObject);
        Assert.True(Play.WaitUntil(() => Play.Spawner.waveCount == 12, 15));
        Assert.NotEmpty(Play.All<enemyController>());
    }
}
