using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: plays one round from the loader to the shop with the host calls only. The stand-in has
/// no physics solver, so the drop's contact is reported here, as the physics engine would.
/// </summary>
public static class Program
{
    const float Frame = 1 / 60f;
    static string shownLevel = string.Empty;

    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("loader");
        Run(0.1f);
        // Space in loader and controls reaches the menu; Space there starts the level.
        for (int i = 0; i < 3; i++)
        {
            Input.PressKey(KeyCode.Space);
            Run(0.1f);
        }

        // The camera glides to the shoot pose, then the meter climbs for a moment.
        Controller controller = UnityEngine.Object.FindObjectOfType<Controller>();
        while (!controller.meter.gameObject.activeSelf) Step();
        Run(0.3f);
        Input.PressKey(KeyCode.Space);
        Step();
        Poop drop = controller.currentPoop.GetComponent<Poop>();
        float radius = drop.GetComponent<SphereCollider>().radius;
        while (drop.transform.position.y > radius) Step();

        Collider body = UnityEngine.Object.FindObjectsOfType<Person>().SelectMany(p => p.bodyParts).Select(part => part.GetComponent<Collider>())
            .OrderBy(part => Vector3.Distance(part.transform.position, drop.transform.position)).First();
        drop.gameObject.SendMessage("OnCollisionEnter", new Collision(new ContactPoint(body.transform.position, Vector3.up, body)));
        var labels = new List<WorldSpaceUI>();
        for (float t = 0; t < 3; t += Frame)
        {
            labels.AddRange(UnityEngine.Object.FindObjectsOfType<WorldSpaceUI>().Except(labels));
            Step();
        }
        foreach (WorldSpaceUI label in labels) Console.WriteLine("Label: " + label.text.text);
        Console.WriteLine("HUD: " + Manager.instance.scoreText.text);

        Input.PressKey(KeyCode.R);
        Run(0.1f);
        Console.WriteLine("Shop: " + UnityEngine.Object.FindObjectsOfType<ScoreText>().First(s => s.isMoney).scoreText.text);
        UpgradeIcon icon = UnityEngine.Object.FindObjectsOfType<UpgradeIcon>().FirstOrDefault(i => i.cost <= Score.instance.money);
        if (icon != null)
        {
            icon.ApplyUpgrade();
            Console.WriteLine("Bought " + icon.upgradeName);
        }
        Step();
        Console.WriteLine("Upgrades: " + string.Join(", ", Score.instance.upgrades));
        Application.Quit();
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Frame) Step();
    }

    // One frame; a newly loaded scene is printed.
    static void Step()
    {
        Engine.Step(Frame);
        if (Application.loadedLevelName != shownLevel)
        {
            shownLevel = Application.loadedLevelName;
            Console.WriteLine("Loaded " + shownLevel);
        }
    }
}
