/*
 * Plays races in the race scene and checks its world frame by frame. The checks cover how traffic
 * is spawned, kept and cleared; how contact with an AI car is judged by side and closing speed;
 * how near passes score; and how the road, the extra-time stretches, the sound and the car's parts
 * follow the ride. Most tests start a race through TestGame.Race and call NoTraffic, then set the
 * player's speed and Place AI cars at chosen offsets, so a single contact or pass can be traced.
 * Results are read from GameController's statics, the controllers' instances and the screen text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The race's world as the race scene joins it: traffic and its contacts and near passes, the
/// road, the extra-time stretches, the sound and the car's parts.
/// </summary>
public class RaceTests
{
    static CarController Car => CarController.instance;

    /// <summary>Stops the traffic and clears the road, so a test places its own AI cars.</summary>
    static void NoTraffic()
    {
        // Disabling the controller stops new spawns, resetTraffic clears the cars already out, and
        // the frame lets Unity finish destroying them before a test counts or places cars.
        TrafficController.instance.enabled = false;
        TrafficController.instance.resetTraffic();
        Host.Frame();
    }

    /// <summary>An AI car (the traffic's first prefab) at that offset from the player.</summary>
    static AIController Place(float dx, float dz, float speed, bool isSameDirection = true)
    {
        // dx runs across the road and dz along it; a car going the other way is turned 180 degrees
        // about y, and its isSameDirection is set false.
        Vector3 at = Car.transform.position + new Vector3(dx, 0f, dz);
        GameObject go = UnityEngine.Object.Instantiate(TrafficController.instance.AIPrefabs[0], at, Quaternion.Euler(0f, isSameDirection ? 0f : 180f, 0f));
        AIController ai = go.GetComponent<AIController>();
        ai.speed = speed;
        ai.isSameDirection = isSameDirection;
        return ai;
    }

    static AIController[] Traffic()
    {
        return UnityEngine.Object.FindObjectsOfType<AIController>();
    }

    [Fact]
    public void TrafficComesInTheLanesAndOnlyTheTwoLaneRoadsLeftSideComesTheOtherWay()
    {
        // Both layouts are raced in turn. Each car must sit on a lane centre at x -6, -2, 2 or 6,
        // between 20 behind and 300 ahead of the player, at a speed from 40 to 70. A car travels
        // the player's way when it is right of centre or on the four-lane road, so only two-lane
        // cars at -2 or -6 come toward the player.
        foreach (LaneType layout in new[] { LaneType.TWOLANES, LaneType.FOURLANES }) {
            TestGame.Race(GameType.ENDLESS, layout);
            Host.Run(4f);
            AIController[] cars = Traffic();
            // At least one car must be on the left half, so the two-lane road's oncoming side is
            // always checked.
            Assert.Contains(cars, c => c.transform.position.x < 0f);
            // Each z is recorded before one more frame, so a car's direction of travel is read
            // from the sign of its change.
            float[] z = cars.Select(c => c.transform.position.z).ToArray();
            Host.Frame();
            float playerZ = Car.transform.position.z;
            for (int i = 0; i < cars.Length; i++) {
                float x = cars[i].transform.position.x;
                bool playersWay = x > 0f || layout == LaneType.FOURLANES;
                Assert.Contains(x, new[] { -6f, -2f, 2f, 6f });
                Assert.Equal(playersWay, cars[i].isSameDirection);
                Assert.Equal(playersWay, cars[i].transform.position.z > z[i]);
                Assert.InRange(cars[i].transform.position.z, playerZ - 20f, playerZ + 300f);
                Assert.InRange(cars[i].speed, 40f, 70f);
            }
            Assert.True(cars.Length <= TrafficController.instance.maxAICount);
        }
        TestGame.NoErrors();
    }

    [Fact]
    public void TrafficKeepsToItsCountDropsCarsLeftBehindAndResets()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        TrafficController traffic = TrafficController.instance;
        traffic.resetTraffic();
        // resetTraffic clears the road before the cap of 2 is set, so every car seen after three
        // seconds was spawned under that cap.
        traffic.maxAICount = 2;
        Host.Run(3f);
        AIController[] cars = Traffic();
        Assert.True(cars.Length <= 2);
        Assert.NotEmpty(cars);

        // A car moved to 21 behind the player, one past the 20 behind the spawn range allows, is
        // destroyed by the next frame; a destroyed Unity object tests false.
        cars[0].transform.position = Car.transform.position - new Vector3(0f, 0f, 21f);
        Host.Frame();
        Assert.False(cars[0]);

        // resetTraffic alone, with spawning still on, leaves no car after one frame.
        traffic.resetTraffic();
        Host.Frame();
        Assert.Empty(Traffic());
    }

    [Fact]
    public void PassingACarCloseScoresWithTheMultiplier()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        // The score is read after NoTraffic so only the placed cars count; 55 against the AI's 30
        // closes at 25.
        float score = GameController.score;
        Car.currentSpeed = 55f; // below 60, where speed itself scores
        // Two to the right and six ahead: the player passes alongside without touching, which adds
        // 100 and raises the multiplier to 2.
        Place(2f, 6f, 30f);
        TestGame.RunUntil(() => GameController.getFinalNearPass() == 1);
        Assert.Equal(score + 100f, GameController.score);
        Assert.Equal(2, GameController.scoreMultiplier);
        Assert.Contains("Canvas/HUD/Container/NearPass/Text0: +100", TestGame.Screen());
        // The pop-up stands on the side passed: right of the centre for a car on the right.
        Assert.True(InGameController.instance.nearPassTexts[0].rectTransform.anchoredPosition.x > 640f);

        // A second pass on the left earns 100 times the multiplier of 2, that is 200, for a total
        // of score + 300 and a multiplier of 3; its pop-up takes the second slot, left of 640.
        Place(-2f, 6f, 30f);
        TestGame.RunUntil(() => GameController.getFinalNearPass() == 2);
        Assert.Equal(score + 300f, GameController.score);
        Assert.Equal(3, GameController.scoreMultiplier);
        Assert.Contains("Canvas/HUD/Container/NearPass/Text1: +200", TestGame.Screen());
        Assert.True(InGameController.instance.nearPassTexts[1].rectTransform.anchoredPosition.x < 640f);
        // The HUD's multiplier text shows x3 only after a further frame.
        Host.Frame();
        Assert.Contains("Canvas/HUD/Container/Score/Multiplier: x3", TestGame.Screen());
        TestGame.NoErrors();
    }

    [Fact]
    public void NoNearPassForAFarCarOrOneTouched()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        Car.currentSpeed = 55f;
        AIController far = Place(3.5f, 6f, 30f); // 2.1 between the footprints
        // Each car is run until it is 5 behind, clear of the player; neither the far one nor the
        // touched, crashed one counts as a near pass.
        TestGame.RunUntil(() => far.transform.position.z < Car.transform.position.z - 5f);
        AIController touched = Place(1.3f, 6f, 30f); // overlaps the player's side by 0.1
        TestGame.RunUntil(() => touched.transform.position.z < Car.transform.position.z - 5f);
        Assert.True(touched.isCrashed);
        Assert.Equal(0, GameController.getFinalNearPass());
    }

    [Fact]
    public void ASlowTouchFromBehindIsASmallHitThatSlowsThePlayer()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        Car.currentSpeed = 60f;
        // Four ahead in the same lane at 50 against 60: the player catches it at about 10, under
        // the closing speed of 25 that makes a crash.
        AIController ai = Place(0f, 4f, 50f);
        TestGame.RunUntil(() => GameController.carStatus == CarStatus.SMALL_HIT);
        Assert.Equal(ai.transform.position.z - 3.2f, Car.transform.position.z, 2); // held behind it
        Assert.InRange(Car.currentSpeed, 44.5f, 45.5f); // the AI's 50 less half the closing ~10
        Assert.True(ai.isCrashed);
        // The AI shows its stop lights, the horn and hit clips play on the sound pool, and
        // crashCount stays 0.
        Assert.All(ai.stopRenderers, r => Assert.True(r.enabled));
        Assert.Contains(SoundController.instance.pool, s => s.lastOneShot != null && s.lastOneShot.name == "SMALL_HORN");
        Assert.Contains(SoundController.instance.pool, s => s.lastOneShot != null && s.lastOneShot.name == "HIT");
        Assert.Equal(0, GameController.crashCount);
        Host.Frame();
        Assert.Equal(CarStatus.NORMAL, GameController.carStatus); // parted
        TestGame.NoErrors();
    }

    [Fact]
    public void AHeadOnTouchIsACrashThatEndsTheRunInTheGameOverScreen()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.TWOLANES);
        NoTraffic();
        GameController.score = 12000f; // earns the 10,000-point achievement
        // 20 s of wrong-lane time is credited as the 80 wrong-lane coins asserted below.
        GameController.finalWrongLaneDuration = 20f;
        Car.currentSpeed = 30f;
        Place(-1.3f, 0f, 5f, false); // beside, closing at 35 - but head-on
        // One frame is enough: crashCount is 1 and the crash particle has played once, between the
        // two cars at x -1.3 to 0.
        Host.Frame();
        Assert.Equal(1, GameController.crashCount);
        ParticleSystem particle = UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name == "crashParticle(Clone)");
        Assert.Equal(1, particle.playCount);
        Assert.InRange(particle.transform.position.x, -1.3f, 0f);

        // Three seconds let game over open and each coin row count up to its value.
        Host.Run(3f);
        Assert.True(GameOverController.isOpen);
        string screen = TestGame.Screen();
        Assert.Contains("Canvas/GameOver/Container/Title: GAME OVER", screen);
        // Every row has counted up to its value, and the rows make the total credited.
        int rows = new[] { "score", "distance", "nearpass", "highspeed", "wronglane" }
            .Sum(row => int.Parse(Regex.Match(screen, "/" + row + "/coins: \\+(\\d+)").Groups[1].Value));
        Assert.Equal(80, GameController.getFinalWrongLaneCoins());
        Assert.Equal(GameController.getFinalTotalCoins(), rows);
        Assert.Contains("Canvas/GameOver/Container/total/coins: +" + rows, screen);
        // The stored coins equal the total; the run reports a single achievement, then shows the
        // passlevel ad and closes the banner, in that order.
        Assert.Equal(rows, PlayerPrefs.GetInt("coins"));
        Assert.Equal(new[] { "<ACHIEVEMENT_ID_SHOOTER>" }, Social.reported);
        Assert.Equal(new[] { "ShowAd:passlevel", "CloseBanner" }, RiseSdk.Instance.calls);
        TestGame.NoErrors();
    }

    [Fact]
    public void WithAnExtraLifeACrashRealignsTheCarAndTheEngineComesBack()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        // Crashing at 90 into a car at 50 with an extra life fades the engine to silence within
        // 0.6 s. Two seconds later the life is used, the run is back INGAME rather than over, the
        // car is recentred on x 0 and the engine is back at full volume.
        Car.hasExtraLife = true;
        Car.currentSpeed = 90f;
        Place(0f, 4f, 50f);
        TestGame.RunUntil(() => GameController.crashCount == 1);
        Host.Run(0.6f);
        Assert.Equal(0f, SoundController.instance.audioCarEngine.volume); // faded out
        Host.Run(2f);
        Assert.False(GameOverController.isOpen);
        Assert.False(Car.hasExtraLife);
        Assert.Equal(GameStatus.INGAME, GameController.gameStatus);
        Assert.Equal(0f, Car.transform.position.x, 1);
        Assert.Equal(1f, SoundController.instance.audioCarEngine.volume);
        TestGame.NoErrors();
    }

    [Fact]
    public void ContactSideIsTheSideTouched()
    {
        // BACK: the AI behind, faster; it drops to the player's speed less 2. (FRONT: the slow
        // touch from behind.)
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        Car.currentSpeed = 60f;
        // 3.1 behind at 70 against 60, the AI touches the player's back within a frame; that is a
        // small hit, and the AI drops to 58.
        AIController ai = Place(0f, -3.1f, 70f);
        Host.Frame();
        Assert.Equal(CarStatus.SMALL_HIT, GameController.carStatus);
        Assert.Equal(Car.currentSpeed - 2f, ai.speed, 1);

        // LEFT and RIGHT: the AI alongside yaws away; the player strafes slowly until they part.
        foreach (float side in new[] { -1f, 1f }) {
            TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
            NoTraffic();
            Car.currentSpeed = 60f;
            // Alongside at 1.3 and at equal speed, after two frames the AI's yRotation equals the
            // side, -1 or 1, it is crashed, carStatus is NORMAL and the player strafes at 5.
            ai = Place(1.3f * side, 0f, 60f);
            Host.Frame();
            Host.Frame();
            Assert.Equal(side, ai.yRotation);
            Assert.True(ai.isCrashed);
            Assert.Equal(CarStatus.NORMAL, GameController.carStatus);
            Assert.Equal(5f, Car.currentStrafeSpeed);
            // Moving the AI 3 further out parts them, and the strafe speed returns to the car's
            // upgradedHandling.
            ai.transform.position += new Vector3(3f * side, 0f, 0f);
            Host.Frame();
            Assert.Equal(Car.carData.upgradedHandling, Car.currentStrafeSpeed);
        }
        Assert.Equal(0, GameController.crashCount);
        TestGame.NoErrors();
    }

    [Fact]
    public void ClosingAtTwentyFiveOrMoreOnACarAheadIsACrash()
    {
        // The player coasts from 80 to 79.97 in the frame of the touch.
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        Car.currentSpeed = 80f;
        // At 79.97, an AI at 55.1 closes at 24.87, under 25, and gives a small hit; at 54.9 the
        // closing speed is 25.07 and it is a crash.
        Place(0f, 3.1f, 55.1f);
        Host.Frame();
        Assert.Equal(0, GameController.crashCount);
        Assert.Equal(CarStatus.SMALL_HIT, GameController.carStatus);

        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        Car.currentSpeed = 80f;
        Place(0f, 3.1f, 54.9f);
        Host.Frame();
        Assert.Equal(1, GameController.crashCount);
    }

    [Fact]
    public void OnTwoLanesTimeOnTheLeftIsWrongLaneTime()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.TWOLANES);
        NoTraffic();
        // Steering left until past x -3 puts the car on the two-lane road's left side; a further
        // second there must bring the wrong-lane time above 1 s and show the WRONG LANE text.
        Host.SetAxis("Horizontal", -1f);
        TestGame.RunUntil(() => Car.transform.position.x < -3f);
        Host.SetAxis("Horizontal", 0f);
        Host.Run(1f);
        Assert.True(GameController.finalWrongLaneDuration > 1f);
        Assert.Contains("Canvas/HUD/Container/WrongLane/Text: WRONG LANE", TestGame.Screen());
    }

    [Fact]
    public void InTimeAttackAnExtraTimeStretchMakesTheClockGain()
    {
        TestGame.Race(GameType.TIME_ATTACK, LaneType.FOURLANES);
        NoTraffic();
        ExtraTimeController extraTime = ExtraTimeController.instance;
        // The first stretch starts at z 120; inside it the time-left mask is shown, and half a
        // second adds more than a second to the clock.
        Assert.Equal(120f, extraTime.extraTimes[0].position.z);
        Host.SetAxis("Vertical", 1f);
        TestGame.RunUntil(() => GameController.isInExtraTime);
        Assert.True(InGameController.instance.timeLeftBGMask.enabled);
        float left = GameController.timeAttackLeftTime;
        Host.Run(0.5f);
        Assert.True(GameController.timeAttackLeftTime > left + 1f);

        // Once the car has passed, that stretch moves to 120 + 3 * 400 = 1320, beyond the others
        // at 520 and 920, and the clock counts down again.
        TestGame.RunUntil(() => !GameController.isInExtraTime);
        Assert.Equal(120f + 3 * 400f, extraTime.extraTimes[0].position.z);
        left = GameController.timeAttackLeftTime;
        Host.Run(0.5f);
        Assert.True(GameController.timeAttackLeftTime < left);
        TestGame.NoErrors();
    }

    [Fact]
    public void OutsideTimeAttackThereAreNoExtraTimes()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        // In an endless race the extra-time object is inactive.
        Assert.False(ExtraTimeController.instance.gameObject.activeSelf);
    }

    [Fact]
    public void TheRoadIsLaidAheadAndARestartPutsRoadTrafficAndExtraTimesBack()
    {
        TestGame.Race(GameType.TIME_ATTACK, LaneType.FOURLANES);
        LevelController level = LevelController.instance;
        Host.SetAxis("Vertical", 1f);
        // Up to 20 s of full throttle to pass z 200; every road tile must then lie from 51 behind
        // to 300 ahead of the car.
        TestGame.RunUntil(() => Car.transform.position.z > 200f, 20f);
        float carZ = Car.transform.position.z;
        Assert.All(level.tiles, t => Assert.InRange(t.position.z, carZ - 51f, carZ + 300f));
        Assert.NotEmpty(Traffic());

        // The restart is confirmed through the pause panel and a yes popup. A frame later the six
        // tiles are back at 0 to 250 in steps of 50 and the stretches at 120, 520 and 920. The
        // traffic is gone and the car is within 0.5 of z 0.
        TestGame.Click("Canvas/HUD/Container/Pause");
        TestGame.Click("Canvas/PausePanel/Container/Restart");
        TestGame.Click("Canvas/Popup/Container/Buttons/Yes");
        Host.Frame();
        Assert.Equal(new[] { 0f, 50f, 100f, 150f, 200f, 250f }, level.tiles.Select(t => t.position.z));
        Assert.Equal(new[] { 120f, 520f, 920f }, ExtraTimeController.instance.extraTimes.Select(t => t.position.z));
        Assert.Empty(Traffic());
        Assert.InRange(Car.transform.position.z, 0f, 0.5f);
    }

    [Fact]
    public void TheEnginePitchFollowsTheRpmAndSlowMotionLowersIt()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        AudioSource engine = SoundController.instance.audioCarEngine;
        Assert.True(engine.isPlaying && engine.loop);
        Assert.Equal("engine0", engine.clip.name);
        Assert.Equal(1f, engine.pitch); // 0 rpm in first gear at 25
        Host.SetAxis("Vertical", 1f);
        Host.Run(0.5f);
        float pitch = engine.pitch;
        Assert.True(pitch > 1.3f);

        // Slow motion halves the engine pitch to within 0.05 and sets every pooled source to 0.5.
        // A second click restores the pool to 1, and the still-accelerating engine goes above its
        // earlier pitch.
        TestGame.Click("Canvas/HUD/Container/SlowMotion");
        Host.Frame();
        Assert.InRange(engine.pitch, pitch * 0.5f - 0.05f, pitch * 0.5f + 0.05f);
        Assert.All(SoundController.instance.pool, s => Assert.Equal(0.5f, s.pitch));
        TestGame.Click("Canvas/HUD/Container/SlowMotion");
        Host.Frame();
        Assert.True(engine.pitch > pitch);
        Assert.All(SoundController.instance.pool, s => Assert.Equal(1f, s.pitch));
        TestGame.NoErrors();
    }

    [Fact]
    public void HardBrakingLoopsTheBrakeSoundUntilReleased()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        AudioSource brake = SoundController.instance.audioBrake;
        // At 120, full reverse input starts the looping brake sound within a frame; releasing the
        // input stops it a frame later.
        Car.currentSpeed = 120f;
        Host.SetAxis("Vertical", -1f);
        Host.Frame();
        Assert.True(brake.isPlaying && brake.loop);
        Host.SetAxis("Vertical", 0f);
        Host.Frame();
        Assert.False(brake.isPlaying);
    }

    [Fact]
    public void TheRaceCarHasItsPartsAndTheyFollowTheRide()
    {
        TestGame.Race(GameType.ENDLESS, LaneType.FOURLANES);
        NoTraffic();
        Assert.Equal("moto0(Clone)", Car.name);
        // Each tire container's first child is a tire0 instance, both as spawned and after
        // setTires with the lowpoly folder.
        Assert.All(Car.tireContainers, t => Assert.Equal("tire0(Clone)", t.GetChild(0).name));
        // Above the lowest quality level a "lowpoly" tire folder takes the first tire prefab too.
        Car.setTires(new CarTire { folder = "lowpoly" });
        Host.Frame();
        Assert.All(Car.tireContainers, t => Assert.Equal("tire0(Clone)", t.GetChild(0).name));
        Assert.Contains("PlateRenderer: MOTO 01", TestGame.Screen());

        // The speedometer needle turns 240 degrees over 200 km/h.
        Transform needle = Car.GetComponent<RotationFactorNow>().Obj.transform;
        Host.SetAxis("Vertical", 1f);
        Host.Run(1f);
        // 240 / 200 gives -1.2 degrees per km/h, so 100 km/h puts the needle at -120; the check is
        // to the nearest degree.
        Assert.Equal(-1.2f * Car.currentSpeed, Mathf.DeltaAngle(0f, needle.eulerAngles.z), 0);

        GameStopFlare[] flares = Car.GetComponent<GameFlareController>().flares;
        // Braking lights every stop flare's mesh and throttle turns them off, each within one
        // frame.
        Host.SetAxis("Vertical", -1f);
        Host.Frame();
        Assert.All(flares, f => Assert.True(f.flare.GetComponent<MeshRenderer>().enabled));
        Host.SetAxis("Vertical", 1f);
        Host.Frame();
        Assert.All(flares, f => Assert.False(f.flare.GetComponent<MeshRenderer>().enabled));

        // The trail fire runs only while boosting.
        Material fire = Car.GasNo.GetComponent<CarTrailFire>().animMaterial;
        // The offset is read while not boosting. Boosting starts only with gas added and the Gas
        // button clicked, and at 0.5 gas InGas is false within 0.1 s.
        Vector2 offset = fire.mainTextureOffset;
        Host.Run(0.2f);
        Assert.Equal(offset, fire.mainTextureOffset);
        Car.addGas_Value = 100f;
        Host.Frame();
        TestGame.Click("Canvas/HUD/Container/Gas");
        Host.Run(0.2f);
        Assert.NotEqual(offset, fire.mainTextureOffset);
        Car.addGas_Value = 0.5f; // empties in two frames
        Host.Run(0.1f);
        Assert.False(CarController.InGas);
        offset = fire.mainTextureOffset;
        Host.Run(0.2f);
        Assert.Equal(offset, fire.mainTextureOffset);
        TestGame.NoErrors();
    }
}
