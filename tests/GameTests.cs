/*
 * Drives the game through its scenes on the engine's static clock. Key presses and axes go in
 * through Input, and the physics engine's contact and trigger reports are faked with SendMessage.
 * The tests then check scores, money, achievements and the state of objects. Each test starts with
 * Load, which resets the engine, registers the scenes and loads the loader before the wanted
 * level. Run then advances time in whole frames, and lookups only see components on active
 * objects.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, each on the player's scenes from an empty world. The engine is static, so the
// tests share one class and run one at a time.
public class GameTests
{
    /// <summary>
    /// One frame of game time, about 0.0167 s, and the step every Run call advances by.
    /// </summary>
    const float Frame = 1 / 60f;

    static void Load(string level)
    {
        // Reset runs before Register and the first load, so the scenes are built in a freshly
        // reset engine.
        Engine.Reset();
        Scenes.Register();
        Application.LoadLevel("loader");
        // One frame lets the loader's objects wake before another level replaces it, and asking
        // for "loader" itself skips the second load.
        Engine.Step(Frame);
        if (level != "loader") Application.LoadLevel(level);
        Run(2 * Frame);
    }

    // Two frames or more hold at least one physics step.
    static void Run(float seconds)
    {
        // The 0.001 s slack keeps float drift from adding a frame. For Run(2 * Frame), steps run
        // at t = 0 and t ≈ 0.0167, then t ≈ 0.0333 is not below 0.0323, so it makes exactly two
        // steps. Run(0.5f) makes 30.
        for (float t = 0; t < seconds - 0.001f; t += Frame) Engine.Step(Frame);
    }

    static T Find<T>() where T : Component { return Object.FindObjectOfType<T>(); }
    static T[] FindAll<T>() where T : Component { return Object.FindObjectsOfType<T>(); }
    /// <summary>
    /// Single throws unless exactly one active sphere collider sits on the Background layer.
    /// NameToLayer also creates that layer if nothing has asked for it yet.
    /// </summary>
    static Collider Ground() { return FindAll<SphereCollider>().Single(c => c.gameObject.layer == LayerMask.NameToLayer("Background")); }
    /// <summary>
    /// The prefab's own collider serves as the other party in faked reports, so no clone has to
    /// exist.
    /// </summary>
    static Collider PoopCollider() { return Find<Controller>().poopPrefab.GetComponent<Collider>(); }
    static Collider Limb(Person person) { return person.bodyParts[0].GetComponent<Collider>(); }

    // The physics engine's reports.
    static void Contact(Component body, Collider other, string message = "OnCollisionEnter")
    {
        // Reports one contact at the other collider's position with an upward normal. The message
        // can be switched to OnCollisionStay for resting contact.
        body.gameObject.SendMessage(message, new Collision(new ContactPoint(other.transform.position, Vector3.up, other)));
    }

    static void Trigger(Component trigger, Collider other) { trigger.gameObject.SendMessage("OnTriggerEnter", other); }

    // Skips the glide, drops at once, and lets the drop start.
    static Poop Shoot()
    {
        // Each press gets two frames so the controller sees it. The drop returned is the
        // Controller's current poop after the second press.
        Input.PressKey(KeyCode.Space);
        Run(2 * Frame);
        Input.PressKey(KeyCode.Space);
        Run(2 * Frame);
        return Find<Controller>().currentPoop.GetComponent<Poop>();
    }

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        // Compares by Euclidean distance, which must be strictly below the tolerance.
        Assert.True(Vector3.Distance(expected, actual) < tolerance);
    }

    /// <summary>
    /// Each Space press plus one frame moves one scene further: loader, then controls, menu and
    /// level. The Score found after the last load must be the very object made in the loader, so it
    /// survives the scene loads.
    /// </summary>
    [Fact]
    public void SpaceLeadsFromLoaderToLevelKeepingTheScore()
    {
        Load("loader");
        Score score = Score.instance;
        foreach (string level in new[] { "controls", "menu", "level" })
        {
            Input.PressKey(KeyCode.Space);
            Run(Frame);
            Assert.Equal(level, Application.loadedLevelName);
        }
        Run(Frame);
        Assert.Same(score, Find<Score>());
    }

    /// <summary>
    /// With 120 money, CottonCandy's text shows green and Corn's stays white. Buying Corn first
    /// fails and leaves its icon, then CottonCandy is bought and destroyed. That leaves 120 − 100 =
    /// 20, so it cost 100. The purchase also clears the description text and hides its panel, and
    /// reloading the menu leaves out an icon already bought.
    /// </summary>
    [Fact]
    public void ShopSellsWhatTheMoneyCovers()
    {
        Load("menu");
        Score.instance.money = 120;
        Run(Frame);
        UpgradeIcon cheap = FindAll<UpgradeIcon>().Single(i => i.upgradeName == "CottonCandy");
        UpgradeIcon dear = FindAll<UpgradeIcon>().Single(i => i.upgradeName == "Corn");
        Assert.Equal(Color.green, cheap.textColor.color);
        Assert.Equal(Color.white, dear.textColor.color);
        Assert.Equal("Money: 120", FindAll<ScoreText>().Single(s => s.isMoney).scoreText.text);
        Description description = Find<Description>();
        description.SetText("Lighter drops");
        Assert.True(description.panel.enabled);

        dear.ApplyUpgrade();
        cheap.ApplyUpgrade();
        Run(Frame);
        Assert.True(dear != null);
        Assert.True(cheap == null);
        Assert.Equal(20, Score.instance.money);
        Assert.Equal(new[] { "CottonCandy" }, Score.instance.upgrades);
        Assert.Equal(string.Empty, description.text.text);
        Assert.False(description.panel.enabled);

        Application.LoadLevel("menu");
        Run(2 * Frame);
        Assert.DoesNotContain(FindAll<UpgradeIcon>(), i => i.upgradeName == "CottonCandy");
    }

    /// <summary>
    /// The achievement trigger earns Scenes.AchievementName, and R leads back to the menu. There
    /// only that secret's text turns green, while an unearned one stays white.
    /// </summary>
    [Fact]
    public void SecretTurnsGreenOnceEarned()
    {
        Load("level");
        Trigger(Find<Achievement>(), PoopCollider());
        Input.PressKey(KeyCode.R);
        Run(2 * Frame);
        Secret[] secrets = FindAll<Secret>();
        Assert.Equal(Color.green, secrets.Single(s => s.secretText.text == Scenes.AchievementName).secretText.color);
        Assert.Equal(Color.white, secrets.Single(s => s.secretText.text == "Messy Business").secretText.color);
    }

    [Fact]
    public void ShotGlidesMetersAndLaunchesOneDrop()
    {
        Load("level");
        Controller controller = Find<Controller>();
        Transform camera = controller.viewCamera.transform;
        // Half a second after the load the camera is still gliding, more than 1 away from the
        // start point, and the meter is hidden. One press snaps the camera to the start point.
        Run(0.5f);
        Assert.False(controller.meter.gameObject.activeSelf);
        Assert.True(Vector3.Distance(camera.position, controller.shootStartPos.position) > 1);
        Input.PressKey(KeyCode.Space);
        Run(Frame);
        Near(controller.shootStartPos.position, camera.position);
        Run(0.3f);
        Assert.True(controller.meter.gameObject.activeSelf);

        Input.PressKey(KeyCode.Space);
        Run(Frame);
        // Normalized time is folded into the range 0 to 0.5, so t = 0.7 gives 0.3. Times 20 that
        // floors to 6, and the launch speed along z is 6 × 0.02 = 0.12 of poopForce, checked to 4
        // decimals. A speed of 0 shows the meter stopped.
        float t = controller.poopMeterAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;
        Assert.Equal(0, controller.poopMeterAnimator.speed);
        Assert.Equal(Mathf.Floor((t > 0.5f ? 1 - t : t) * 20) * controller.poopForce * 0.02f, controller.currentPoop.rigidbody.velocity.z, 4);
        Assert.Same(controller.currentPoop.transform, camera.GetComponent<FollowCam>().target);
        Input.PressKey(KeyCode.Space);
        Run(Frame);
        // A third press while the drop flies must not launch a second one.
        Assert.Single(FindAll<Poop>());

        // After a reset the shot readies again.
        controller.gameObject.SendMessage("ResetShot", null);
        // After ResetShot, one press readies the shot again instead of launching.
        Input.PressKey(KeyCode.Space);
        Run(Frame);
        Assert.True(controller.isReadyToShoot);

        // R from the level returns to the menu.
        Input.PressKey(KeyCode.R);
        Run(Frame);
        Assert.Equal("menu", Application.loadedLevelName);
    }

    /// <summary>
    /// Every listed upgrade is bought before the shot, so the drop carries all their effects at
    /// once compared with the untouched prefab. These are half the gravity and decal time, 1.5
    /// times the scale and both strengths, the corn material, and a collider material with 0.1
    /// friction and full bounce.
    /// </summary>
    [Fact]
    public void UpgradesChangeTheDrop()
    {
        Load("level");
        Score.instance.upgrades.AddRange(new[] { "CottonCandy", "Burrito", "Chicken", "Milk", "Corn", "Burger", "Gum" });
        Poop prefab = Find<Controller>().poopPrefab.GetComponent<Poop>();
        Poop drop = Shoot();
        Assert.Equal(prefab.gravity / 2, drop.gravity);
        Near(Vector3.one * 1.5f, drop.transform.localScale);
        Assert.Equal(prefab.airStrength * 1.5f, drop.airStrength);
        Assert.Equal(prefab.groundStrength * 1.5f, drop.groundStrength);
        Assert.Equal(prefab.decalTime / 2, drop.decalTime);
        Assert.Same(prefab.cornMat, drop.poopRenderer.material);
        PhysicMaterial material = drop.GetComponent<SphereCollider>().material;
        Assert.Equal(0.1f, material.staticFriction);
        Assert.Equal(0.1f, material.dynamicFriction);
        Assert.Equal(1, material.bounciness);
    }

    /// <summary>
    /// Two reports of the same hit score once: 100 for the first person, who is ragdolled, while
    /// spawners switch off and cinematic mode turns on. Hitting a businessman lifts the score to
    /// 450 and earns Messy Business. Two ground contacts make one splat, scaled 1.5 by Milk. A
    /// second later a resting stay contact adds none, while a moving one adds a second. With Chili
    /// the splat scale is 3.
    /// </summary>
    [Fact]
    public void LandingScoresPanicsAndSplats()
    {
        Load("level");
        Score.instance.upgrades.Add("Milk");
        Run(1);
        Poop drop = Shoot();
        Person[] people = FindAll<Person>();
        Contact(drop, Limb(people[0]));
        Contact(drop, Limb(people[0]));
        Assert.True(drop.cinematicMode);
        Assert.All(Manager.instance.spawners, s => Assert.False(s.gameObject.activeSelf));
        Assert.True(people[0].isRagDoll);
        Assert.Equal("Splat! - 100pts", Find<WorldSpaceUI>().text.text);
        Assert.Equal(100, Score.instance.value);
        people[1].isBusinessMan = true;
        Contact(drop, Limb(people[1]));
        Assert.Contains("Messy Business", Score.instance.achievements);
        Assert.Equal(450, Score.instance.value);
        Assert.Empty(FindAll<PoopSplat>());

        Contact(drop, Ground());
        Contact(drop, Ground());
        Assert.Single(FindAll<PoopSplat>());
        Near(Vector3.one * 1.5f, Find<PoopSplat>().transform.localScale);
        Run(1);
        drop.rigidbody.velocity = Vector3.zero;
        Contact(drop, Ground(), "OnCollisionStay");
        Assert.Single(FindAll<PoopSplat>());
        drop.rigidbody.velocity = Vector3.right;
        Contact(drop, Ground(), "OnCollisionStay");
        Assert.Equal(2, FindAll<PoopSplat>().Length);

        Load("level");
        Score.instance.upgrades.Add("Chili");
        Contact(Shoot(), Ground());
        Near(Vector3.one * 3, Find<PoopSplat>().transform.localScale);
    }

    /// <summary>
    /// After the ground contact a press barely changes vertical speed, but once the drop is 0.1
    /// above the street it lifts the speed by more than 0.5. Steering changes horizontal velocity
    /// at first. The time scale sits at the drop's factor after 0.6 s and is back to 1 a few
    /// seconds later. Once movement has run out, steering no longer changes the velocity.
    /// </summary>
    [Fact]
    public void SlowMotionPassesAndSteeringIsRationed()
    {
        Load("level");
        Poop drop = Shoot();
        Contact(drop, Ground());
        Run(Frame);
        float speedY = drop.rigidbody.velocity.y;
        Input.PressKey(KeyCode.Space);
        Run(Frame);
        Assert.True(drop.rigidbody.velocity.y - speedY < 0.5f);
        drop.transform.position = new Vector3(0, 0.1f, 0);
        Input.PressKey(KeyCode.Space);
        Run(Frame);
        Assert.True(drop.rigidbody.velocity.y - speedY > 0.5f);

        Input.SetAxis("Horizontal", 1);
        Vector3 before = Flat(drop.rigidbody.velocity);
        Run(0.3f);
        Assert.True(Vector3.Distance(before, Flat(drop.rigidbody.velocity)) > 1e-3f);
        Run(0.3f);
        Assert.Equal(drop.timeScaleFactor, Time.timeScale);
        Run(0.4f);
        Assert.True(Time.timeScale > drop.timeScaleFactor);
        Run(3);
        Assert.Equal(1, Time.timeScale);
        Assert.True(drop.movement <= 0);
        before = Flat(drop.rigidbody.velocity);
        Run(0.5f);
        Near(before, Flat(drop.rigidbody.velocity));
    }

    static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

    /// <summary>
    /// Each label reads name - points, then pts, and pays its points as money: 200, then 400 with
    /// Corn, giving 600. The 850 score holds 250 beyond the two labels, and a repeated achievement
    /// returns null.
    /// </summary>
    [Fact]
    public void ScoresAreLabelledAndPaidAndLabelsFollowTheirAnchor()
    {
        Load("level");
        var point = new Vector3(0, 1, 4);
        GameObject label = Manager.CreateScore("Crash!", 200, point);
        Text text = label.GetComponent<Text>();
        Transform anchor = label.GetComponent<WorldSpaceUI>().anchor;
        Assert.Equal("Crash! - 200pts", text.text);
        Assert.Same(Manager.instance.canvas.transform, label.transform.parent);
        Assert.Same(text, anchor.GetComponent<FloatingText>().text);
        Near(point, anchor.position);
        Assert.Equal(200, Score.instance.money);
        Score.instance.upgrades.Add("Corn");
        Assert.Equal("Crash! - 400pts", Manager.CreateScore("Crash!", 200, point).GetComponent<Text>().text);
        Assert.Equal(600, Score.instance.money);
        GameObject achievement = Manager.CreateAchievement("Messy Business", "Messy Business", 125, point);
        Assert.Null(Manager.CreateAchievement("Messy Business", "Messy Business", 125, point));
        Assert.True(Score.instance.secretSound.isPlaying);
        Run(Frame);
        Assert.Equal("Score: 850", Manager.instance.scoreText.text);

        Run(0.5f);
        Assert.Equal(Color.green, achievement.GetComponent<Text>().color);
        Vector3 screen = Camera.main.WorldToScreenPoint(anchor.position);
        // The label's local position is the anchor's screen point shifted by (−640, −360).
        Near(new Vector3(screen.x - 640, screen.y - 360, 0), label.transform.localPosition);
        Assert.True(text.enabled);
        // An anchor placed just behind the camera hides the text. The anchor is then gone within
        // 0.5 s, and the label about 0.1 s after it.
        anchor.position = Camera.main.transform.position - Camera.main.transform.forward;
        Run(Frame);
        Assert.False(text.enabled);
        Run(0.5f);
        Assert.True(anchor == null);
        Assert.True(label != null);
        Run(0.1f);
        Assert.True(label == null);
    }

    /// <summary>
    /// With maxCount at 8, five seconds fill the spawner to eight people aimed at its target. Each
    /// person's hair material shares the index of its body material, and index 3 marks a
    /// businessman. A person 2 left of its target walks right at full agent speed, is gone within a
    /// second and is replaced, which keeps eight. Leaving ragdoll state makes every body part
    /// non-kinematic and starts it at the agent's velocity.
    /// </summary>
    [Fact]
    public void PedestriansSpawnWalkAndFall()
    {
        Load("level");
        Spawner spawner = Manager.instance.spawners[0];
        spawner.maxCount = 8;
        Run(5);
        Person[] people = FindAll<Person>();
        Assert.Equal(8, people.Length);
        foreach (Person person in people)
        {
            Assert.Same(spawner.target, person.target);
                Material[] mats = person.bodyRenderer.materials;
            int index = System.Array.IndexOf(Manager.instance.bodyMats, mats[0]);
            Assert.Same(Manager.instance.hairMats[index], mats[1]);
            Assert.Equal(index == 3, person.isBusinessMan);
        }
        Assert.Contains(people, p => p.isBusinessMan);

        people[0].transform.position = people[0].target.position - new Vector3(2, 0, 0);
        Run(Frame);
        Near(Vector3.right * people[0].agent.speed, people[0].agent.velocity);
        Run(1);
        Assert.True(people[0] == null);
        Assert.Equal(8, FindAll<Person>().Length);

        Assert.True(people[1].bodyParts[0].isKinematic);
        people[1].flailSpeed = 0;
        people[1].SetRagdollState(false);
        Assert.All(people[1].bodyParts, part => Assert.False(part.isKinematic));
        Near(people[1].agent.velocity, people[1].bodyParts[0].velocity);
    }

    /// <summary>
    /// One limb touching the panic trigger panics that person, and the sphere's radius grows from
    /// 99.99 to 100 within 0.5 s. A global panic has not begun after 0.9 s but has by 1.1 s. It
    /// then sends each person at run speed to one of the panic points, and arriving there removes
    /// them.
    /// </summary>
    [Fact]
    public void PanicSendsEveryoneToPanicPoints()
    {
        Load("level");
        Run(1);
        Person[] people = FindAll<Person>();
        PanicSpreader spreader = Find<PanicSpreader>();
        Trigger(spreader, Limb(people[0]));
        Assert.True(people[0].panicked);
        spreader.panicSphere.radius = 99.99f;
        Run(0.5f);
        Assert.Equal(100, spreader.panicSphere.radius, 1);

        Manager.StartPanic();
        Run(0.9f);
        Assert.False(Manager.instance.panicked);
        Run(0.2f);
        Assert.All(people, p =>
        {
            Assert.True(p.panicked);
            Assert.Contains(p.target, Manager.instance.panicPoints);
            Assert.Equal(p.runSpeed, p.agent.speed);
        });
        people[1].transform.position = people[1].target.position;
        Run(Frame);
        Assert.True(people[1] == null);
    }

    /// <summary>
    /// Above maxSpeed the rear wheel loses its torque, and a target to the left steers the front
    /// right wheel by −steerAngle. A poop hit reported twice scores 200 once, and then the car
    /// drives with ten times the torque and a 30 degree steer. Hitting a person ragdolls them for
    /// 10 more. The kill box removes the car but leaves the person's limb.
    /// </summary>
    [Fact]
    public void CarsDriveSwerveAndBonk()
    {
        Load("level");
        Run(1);
        Car car = Find<Car>();
        Assert.Contains(car.renderers[0].material, car.materials);
        Assert.Equal(car.torque, car.wheels[3].motorTorque);
        car.rigidbody.velocity = Vector3.right * (car.maxSpeed + 1);
        car.target = new GameObject("Left").transform;
        car.target.position = car.transform.position - Vector3.right;
        Run(2 * Frame);
        Assert.Equal(0, car.wheels[3].motorTorque);
        Assert.Equal(-car.steerAngle, car.frontRightWheel.steerAngle);

        car.rigidbody.velocity = Vector3.zero;
        Contact(car, PoopCollider());
        Contact(car, PoopCollider());
        Assert.Equal(200, Score.instance.value);
        Run(2 * Frame);
        Assert.Equal(car.torque * 10, car.wheels[0].motorTorque);
        Assert.Equal(30, car.frontLeftWheel.steerAngle);

        Person person = Find<Person>();
        Contact(car, Limb(person));
        Contact(car, Limb(person));
        Assert.True(person.isRagDoll);
        Assert.Equal(210, Score.instance.value);

        Trigger(Find<KillBox>(), Limb(person));
        Trigger(Find<KillBox>(), car.GetComponent<Collider>());
        Run(Frame);
        Assert.True(car == null);
        Assert.True(Limb(person) != null);
    }

    /// <summary>
    /// A bird flies straight at its target at its speed and is removed once within 0.9 of it. A hit
    /// bird falls faster than 1 per second downward within half a second.
    /// </summary>
    [Fact]
    public void BirdsFlyToTheirTargetAndFallWhenHit()
    {
        Load("level");
        Run(1);
        Bird[] birds = FindAll<Bird>();
        Near((birds[0].target.position - birds[0].transform.position).normalized * birds[0].speed, birds[0].rigidbody.velocity);
        birds[0].transform.position = birds[0].target.position - new Vector3(0.9f, 0, 0);
        Run(Frame);
        Assert.True(birds[0] == null);

        Contact(birds[1], PoopCollider());
        Run(0.5f);
        Assert.True(birds[1].rigidbody.velocity.y < -1);
    }

    /// <summary>
    /// Eight splat clones each pick a texture offset of 0 or 0.5 on both axes, and at least one is
    /// not at the origin. A splat trips a person once for 25, and the achievement trigger pays its
    /// score once though reported twice.
    /// </summary>
    [Fact]
    public void SplatsTripPeopleAndTriggersAwardAchievements()
    {
        Load("level");
        Run(1);
        GameObject decal = Find<Controller>().poopPrefab.GetComponent<Poop>().poopDecal;
        PoopSplat[] splats = Enumerable.Range(0, 8).Select(i => ((GameObject)Object.Instantiate(decal, Vector3.zero, Quaternion.identity)).GetComponent<PoopSplat>()).ToArray();
        Vector2[] offsets = splats.Select(splat => splat.render.material.mainTextureOffset).ToArray();
        float[] quarters = { 0, 0.5f };
        Assert.All(offsets, offset => Assert.True(quarters.Contains(offset.x) && quarters.Contains(offset.y)));
        Assert.Contains(offsets, offset => offset.x + offset.y > 0);
        Person person = Find<Person>();
        Trigger(splats[0], Limb(person));
        Trigger(splats[0], Limb(person));
        Assert.True(person.isRagDoll);
        Assert.Equal(25, Score.instance.value);

        Achievement achievement = Find<Achievement>();
        Trigger(achievement, PoopCollider());
        Trigger(achievement, PoopCollider());
        Assert.Equal(25 + achievement.score, Score.instance.value);
    }

    /// <summary>
    /// The camera trails the drop by offsetVector at followPitch, and a velocity of (1, −1, 0)
    /// turns the yaw to 270. After landing the mouse orbits the camera: 350 + 5 wraps to 10 and
    /// then back to 350, and the pitch stops at −89. The arm then holds armLength until the ground
    /// 1 below cuts it to about 1.
    /// </summary>
    [Fact]
    public void FollowCamChasesThenOrbits()
    {
        Load("level");
        Poop drop = Shoot();
        FollowCam cam = Find<FollowCam>();
        Run(0.5f);
        Near(drop.transform.position + cam.offsetVector, cam.transform.position, 0.5f);
        Near(Quaternion.Euler(cam.followPitch, 0, 0) * Vector3.forward, cam.transform.forward);
        drop.rigidbody.velocity = new Vector3(1, -1, 0);
        Run(Frame);
        Assert.Equal(270, cam.yaw, 3);

        Contact(drop, Ground());
        cam.yaw = 350;
        Input.SetAxis("Mouse X", 5);
        Input.SetAxis("Mouse Y", -100);
        Run(Frame);
        Assert.Equal(10, cam.yaw, 3);
        Assert.Equal(-89, cam.pitch);
        Input.SetAxis("Mouse X", -5);
        Input.SetAxis("Mouse Y", 0);
        Run(Frame);
        Assert.Equal(350, cam.yaw, 3);
        Run(Frame);
        Assert.Equal(cam.armLength, Vector3.Distance(drop.transform.position, cam.transform.position), 2);

        // Looking down from 1 above the street, the ground shortens the arm.
        Input.SetAxis("Mouse Y", 100);
        drop.transform.position = new Vector3(0, 1, 0);
        drop.rigidbody.velocity = Vector3.zero;
        Run(2 * Frame);
        Assert.Equal(1, Vector3.Distance(drop.transform.position, cam.transform.position), 1);
    }

    /// <summary>
    /// The billboard already faces along the main camera's forward. The explosion from the drop's
    /// particle prefab ends between 0.45 s and 0.55 s.
    /// </summary>
    [Fact]
    public void BillboardFacesTheCameraAndExplosionFades()
    {
        Load("level");
        Near(Camera.main.transform.forward, Find<Billboard>().transform.forward);
        Object.Instantiate(Find<Controller>().poopPrefab.GetComponent<Poop>().poopParticle, Vector3.zero, Quaternion.identity);
        Run(0.45f);
        Assert.NotNull(Find<Explosion>());
        Run(0.1f);
        Assert.Null(Find<Explosion>());
    }

    /// <summary>
    /// F writes one file into a fresh temp folder, named fileName, then the tick count at that
    /// moment, then .png. The ticks must fall between the times read before and after the press.
    /// </summary>
    [Fact]
    public void ScreenShotWritesATimestampedPng()
    {
        Load("level");
        ScreenShot shot = Find<ScreenShot>();
        shot.filePath = Directory.CreateTempSubdirectory().FullName + Path.DirectorySeparatorChar;
        long before = System.DateTime.Now.Ticks;
        Input.PressKey(KeyCode.F);
        Run(Frame);
        string name = Path.GetFileName(Directory.GetFiles(shot.filePath).Single());
        Assert.Matches("^" + shot.fileName + "[0-9]+\\.png$", name);
        Assert.InRange(long.Parse(name.Substring(shot.fileName.Length).Replace(".png", "")), before, System.DateTime.Now.Ticks);
        Directory.Delete(shot.filePath, true);
    }

    /// <summary>
    /// Quitting clears Score.instance and leaves no Score component in the scene.
    /// </summary>
    [Fact]
    public void QuitLeavesNoScore()
    {
        Load("menu");
        Application.Quit();
        Assert.Null(Score.instance);
        Assert.Null(Find<Score>());
    }
}
