/*
 * Builds the program's four scenes in code and registers them with the engine in build order, so a
 * load by name or index runs the matching builder after the old scene's root objects are
 * destroyed. Each builder creates objects, adds components and fills their fields directly;
 * prefabs are inactive templates from Prefab that other components keep and copy later. The menu
 * and level share the Upgrades list and AchievementName, and small helpers create children,
 * trigger or solid spheres, and blank materials and clips.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build settings' four scenes, built in code with the objects, inspector values and prefabs a
/// Unity scene would hold. Blank materials and clips stand for the art.
/// </summary>
public static class Scenes
{
    public const string AchievementName = "Top of the Tower";
    /// <summary>
    /// The order sets each menu icon's cost, 100 times its position plus one, so CottonCandy costs
    /// 100 and Chili costs 800.
    /// </summary>
    public static readonly string[] Upgrades = { "CottonCandy", "Burrito", "Chicken", "Milk", "Corn", "Burger", "Gum", "Chili" };

    /// <summary>Score.cs advances by index, so the order is loader, controls, menu, level.</summary>
    public static void Register()
    {
        Application.AddLevel("loader", BuildLoader);
        // The controls builder adds nothing, so that scene holds only objects that survive a load.
        Application.AddLevel("controls", () => { });
        Application.AddLevel("menu", BuildMenu);
        Application.AddLevel("level", BuildLevel);
    }

    static void BuildLoader()
    {
        // Built only in the loader; the two audio sources sit on the Score object itself.
        Score score = new GameObject("Score").AddComponent<Score>();
        score.buySound = score.gameObject.AddComponent<AudioSource>();
        score.secretSound = score.gameObject.AddComponent<AudioSource>();
    }

    static void BuildMenu()
    {
        // The name has to be one registered in Register, because loading by name looks the scene
        // up in that list.
        new GameObject("Menu").AddComponent<MenuController>().levelName = "level";
        Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
        ScoreText money = Make("Money", canvas).AddComponent<ScoreText>();
        money.isMoney = true;
        // The Text sits on the same object as the ScoreText that holds it; the host reads the
        // shop's money from it.
        money.scoreText = money.gameObject.AddComponent<Text>();
        Description description = Make("Description", canvas).AddComponent<Description>();
        description.panel = description.gameObject.AddComponent<Image>();
        // Hidden until an icon sets a text.
        description.panel.enabled = false;
        description.text = Make("Description Text", description.transform).AddComponent<Text>();

        for (int i = 0; i < Upgrades.Length; i++)
        {
            // Example: i = 2 gives Chicken, costing 100 * 3 = 300.
            UpgradeIcon icon = Make(Upgrades[i], canvas).AddComponent<UpgradeIcon>();
            icon.upgradeName = Upgrades[i];
            icon.cost = 100 * (i + 1);
            icon.textColor = icon.gameObject.AddComponent<Text>();
            icon.textColor.text = Upgrades[i];
            icon.startingColor = Color.white;
            // Every icon shares the single description panel.
            icon.description = description;
        }

        // One secret for each achievement the level holds.
        foreach (string achievement in new[] { "Messy Business", AchievementName })
        {
            // Each secret's object and text carry its achievement's name, and AchievementName is
            // also the name of the level's Achievement trigger.
            Secret secret = Make(achievement, canvas).AddComponent<Secret>();
            secret.secretText = secret.gameObject.AddComponent<Text>();
            secret.secretText.text = achievement;
            secret.oldColor = Color.white;
        }
    }

    static void BuildLevel()
    {
        // The street runs along x; the drop falls from above it toward +z.
        GameObject cameraObject = Make("Main Camera", null);
        // The tag lets Camera.main find this camera.
        cameraObject.tag = "MainCamera";
        Camera camera = cameraObject.AddComponent<Camera>();
        FollowCam follow = cameraObject.AddComponent<FollowCam>();
        // The follow offset is 2 above and 4 behind along -z, pitched down 20 degrees.
        follow.offsetVector = new Vector3(0, 2, -4);
        follow.followPitch = 20;

        Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
        Text hud = Make("Score", canvas).AddComponent<Text>();

        // The controller sits 10 above the street's origin.
        Controller controller = Make("Controller", null, new Vector3(0, 10, 0)).AddComponent<Controller>();
        controller.viewCamera = camera;
        controller.meter = Make("Meter", canvas).AddComponent<Image>();
        controller.poopMeterAnimator = controller.meter.gameObject.AddComponent<Animator>();
        controller.bar = Make("Bar", canvas).AddComponent<Image>();
        controller.menuStartPos = Make("Menu Pose", null, new Vector3(0, 14, -12)).transform;
        // The chained assignment gives the menu pose and the camera the same 30 degree pitch, and
        // the next line puts the camera on that pose, so the level opens on the menu view before
        // the glide to the shoot pose.
        controller.menuStartPos.rotation = camera.transform.rotation = Quaternion.Euler(30, 0, 0);
        camera.transform.position = controller.menuStartPos.position;
        controller.shootStartPos = Make("Shoot Pose", null, new Vector3(0, 12, -4)).transform;
        controller.shootStartPos.rotation = Quaternion.Euler(45, 0, 0);
        controller.levelMenuName = "menu";
        controller.splatClips = Clips(2);
        controller.poopPrefab = PoopPrefab();

        Manager manager = Make("Manager", null).AddComponent<Manager>();
        manager.bodyMats = Materials("Body", 4);
        manager.hairMats = Materials("Hair", 4);
        manager.canvas = canvas.GetComponent<Canvas>();
        manager.scoreText = hud;
        // The label template carries its Text on the same object as its WorldSpaceUI.
        GameObject label = Prefab("Label");
        WorldSpaceUI worldSpace = label.AddComponent<WorldSpaceUI>();
        worldSpace.text = label.AddComponent<Text>();
        manager.textPrefab = label;
        manager.floatingObjectPrefab = Prefab("Floating");
        manager.floatingObjectPrefab.AddComponent<FloatingText>();
        // The two panic points lie at x = -10 and x = 10, at z = 15, beyond all three spawn lines.
        manager.panicPoints = new[] { Make("Panic Point", null, new Vector3(-10, 0, 15)).transform, Make("Panic Point", null, new Vector3(10, 0, 15)).transform };
        // Each spawner runs from its own position to a target: pedestrians along z = 4 from x -20
        // to 20, cars along z = -3 from -30 to 40, and birds 6 up along z = 8.
        manager.spawners = new[]
        {
            Spawner("Pedestrians", new Vector3(-20, 0, 4), new Vector3(20, 0, 4), PedestrianPrefab()),
            Spawner("Cars", new Vector3(-30, 0, -3), new Vector3(40, 0, -3), CarPrefab()),
            Spawner("Birds", new Vector3(-30, 6, 8), new Vector3(30, 6, 8), BirdPrefab())
        };

        PanicSpreader spreader = Make("Panic Spreader", null).AddComponent<PanicSpreader>();
        spreader.panicSphere = Sphere(spreader.gameObject, 1, true);
        // The kill box trigger (radius 2) sits at x = 35 on the car lane, short of the cars'
        // target at 40.
        Sphere(Make("Kill Box", null, new Vector3(35, 0, -3)).AddComponent<KillBox>().gameObject, 2, true);
        // The achievement trigger hangs at (8, 8, 10) and is worth 500.
        Achievement achievement = Make("Tower Top", null, new Vector3(8, 8, 10)).AddComponent<Achievement>();
        achievement.achievementName = AchievementName;
        achievement.score = 500;
        Sphere(achievement.gameObject, 1, true);
        ScreenShot screenShot = Make("Screenshot", null).AddComponent<ScreenShot>();
        // Screenshots go to the system temp folder under the base name "street".
        screenShot.filePath = Path.GetTempPath();
        screenShot.fileName = "street";
        Make("Sign", null, new Vector3(0, 3, 10)).AddComponent<Billboard>();

        // A huge sphere whose top is the street at y = 0.
        GameObject ground = Make("Ground", null);
        ground.layer = LayerMask.NameToLayer("Background");
        // Example: centre y = -1000 plus radius 1000 puts the sphere's top at y = 0.
        Sphere(ground, 1000, false).center = new Vector3(0, -1000, 0);
    }

    static GameObject PoopPrefab()
    {
        GameObject poop = Prefab("Poop");
        poop.tag = "Poop";
        poop.layer = LayerMask.NameToLayer("Poop");
        // The body is the only entry in the drop's bodies array, set below.
        Rigidbody body = poop.AddComponent<Rigidbody>();
        // Poop applies its own gravity to its bodies.
        body.useGravity = false;
        // With radius 0.2 the host steps until the drop's centre falls to y = 0.2, the moment its
        // bottom meets the ground at y = 0.
        Sphere(poop, 0.2f, false);
        Poop drop = poop.AddComponent<Poop>();
        drop.bodies = new[] { body };
        drop.gravity = 9.81f;
        drop.poopRenderer = poop.AddComponent<Renderer>();
        // Assigning the material marks it as this renderer's own.
        drop.poopRenderer.material = new Material { name = "Poop" };
        drop.cornMat = new Material { name = "Corn" };
        drop.splatClips = Clips(2);
        drop.poopDecal = Prefab("Splat");
        PoopSplat splat = drop.poopDecal.AddComponent<PoopSplat>();
        splat.render = drop.poopDecal.AddComponent<Renderer>();
        splat.render.material = new Material { name = "Splat" };
        // The decal's trigger sphere, radius 0.3, is slightly wider than the drop.
        Sphere(drop.poopDecal, 0.3f, true);
        drop.poopParticle = Prefab("Chili Burst");
        drop.poopParticle.AddComponent<Explosion>();
        return poop;
    }

    static GameObject PedestrianPrefab()
    {
        GameObject pedestrian = Prefab("Pedestrian");
        Person person = pedestrian.AddComponent<Person>();
        person.agent = pedestrian.AddComponent<NavMeshAgent>();
        // The agent halts within 1 unit of its destination.
        person.agent.stoppingDistance = 1;
        person.animator = pedestrian.AddComponent<Animator>();
        // Two slots: body and hair.
        person.bodyRenderer = pedestrian.AddComponent<SkinnedMeshRenderer>();
        // The array's two slots are the body and hair materials.
        person.bodyRenderer.materials = Materials("Skin", 2);
        person.hitClips = Clips(2);
        person.yellsClips = Clips(2);
        // The parts are children at heights 0.5, 1.1 and 1.6; the host picks the one nearest the
        // drop to report the hit.
        person.bodyParts = new[] { BodyPart(pedestrian, "Legs", 0.5f), BodyPart(pedestrian, "Torso", 1.1f), BodyPart(pedestrian, "Head", 1.6f) };
        return pedestrian;
    }

    static Rigidbody BodyPart(GameObject pedestrian, string name, float height)
    {
        // The part's position is relative to the pedestrian, so it moves with it.
        GameObject part = Make(name, pedestrian.transform, new Vector3(0, height, 0));
        part.tag = "Person";
        // A solid sphere of radius 0.3, with a Rigidbody added after it.
        Sphere(part, 0.3f, false);
        return part.AddComponent<Rigidbody>();
    }

    static GameObject CarPrefab()
    {
        GameObject car = Prefab("Car");
        car.tag = "Car";
        // No solver holds the car on the street, so it does not fall.
        car.AddComponent<Rigidbody>().useGravity = false;
        Sphere(car, 1.5f, false);
        Car drive = car.AddComponent<Car>();
        drive.wheels = new WheelCollider[4];
        for (int i = 0; i < 4; i++)
        {
            // All four wheels sit at the car's origin.
            drive.wheels[i] = Make("Wheel", car.transform).AddComponent<WheelCollider>();
        }
        // The first two are the front wheels.
        drive.frontLeftWheel = drive.wheels[0];
        drive.frontRightWheel = drive.wheels[1];
        // The hood sits 1 up and 1 forward of the car.
        drive.hood = Make("Hood", car.transform, new Vector3(0, 1, 1));
        drive.renderers = new[] { car.AddComponent<Renderer>(), drive.hood.AddComponent<Renderer>() };
        // Three paint materials are given to the car.
        drive.materials = Materials("Paint", 3);
        return car;
    }

    static GameObject BirdPrefab()
    {
        GameObject bird = Prefab("Bird");
        bird.AddComponent<Rigidbody>().useGravity = false;
        Sphere(bird, 0.3f, false);
        bird.AddComponent<Bird>();
        return bird;
    }

    static Spawner Spawner(string name, Vector3 from, Vector3 to, GameObject prefab)
    {
        Spawner spawner = Make(name, null, from).AddComponent<Spawner>();
        // The spawn point is the spawner's own transform, placed at the start of its line.
        spawner.spawnTransform = spawner.transform;
        spawner.prefabs = new[] { prefab };
        // The target is a separate root object at the end of the line.
        spawner.target = Make(name + " Target", null, to).transform;
        return spawner;
    }

    /// <summary>
    /// Parenting before the position is set keeps localPosition relative to the new parent; a null
    /// parent leaves the object at the root, and the default position is the origin.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition = new Vector3())
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    // A prefab asset is never in the scene, so it stays inactive.
    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // The engine wakes and updates only behaviours whose object is active in the hierarchy, so
        // a template's scripts never run.
        prefab.SetActive(false);
        return prefab;
    }

    static SphereCollider Sphere(GameObject gameObject, float radius, bool isTrigger)
    {
        // The collider is returned so callers can move its centre or store it.
        SphereCollider sphere = gameObject.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = isTrigger;
        return sphere;
    }

    static Material[] Materials(string name, int count)
    {
        Material[] materials = new Material[count];
        for (int i = 0; i < count; i++)
        {
            // Names run "Body 0" to "Body 3" for a count of 4.
            materials[i] = new Material { name = name + " " + i };
        }
        return materials;
    }

    static AudioClip[] Clips(int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            // Blank clips, with no sound data.
            clips[i] = new AudioClip();
        }
        return clips;
    }
}
