/*
 * Runs one scripted round of the built level and prints what the player would see at each stage.
 * It sets a score, a FrontFlip trick and a landing as objectives. It then takes off, glides, flips
 * with the right stick, waits for a proximity bonus, opens the parachute and steps until a result
 * screen shows or the glider is gone. The exit code is 0 only when the win screen is up.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: plays one run of a glider level on the engine stand-in, as the scene would, and
/// prints what the player would see.
/// </summary>
public static class Program
{
    public static int Main()
    {
        Engine.Reset("Level1");
        Level level = Level.Build();
        // The objectives go on GameData before the first Step, in which each component's Start
        // runs.
        level.data.LevelScore = 1000;
        level.data.LevelTrick = "FrontFlip";
        level.data.LandObjective = true;
        Engine.Step();
        Console.WriteLine("Objectives:\n" + level.objectives.text + "\n");

        level.TakeOff();
        Console.WriteLine("Take-off done, gliding at " + level.glider.transform.position);
        for (int i = 0; i < 2; i++)
        {
            Engine.Step(20);
            Console.WriteLine("Points " + level.points.text + "  multiplier " + level.multiplier.text);
        }

        Input.SetAxis("RightVerticalJoy1", 1);
        Engine.Step();
        Input.SetAxis("RightVerticalJoy1", 0);
        Engine.Step();
        Console.WriteLine("Front flip: points " + level.points.text + ", slow motion " + level.slowMotion.text);

        while (level.bonus.text == "") Engine.Step();
        Engine.Step();
        Console.WriteLine("Proximity bonus " + level.bonus.text + ": points " + level.points.text);

        Level.Press("Button3Joy1");
        level.glider.SendMessage("StartParachute");
        Console.WriteLine("Parachute open at height " + level.glider.transform.position.y);
        // The loop runs at most 600 frames, ten seconds at 1/60 s each. It ends early when the
        // glider object is destroyed or either result screen turns active.
        for (int i = 0; i < 600 && level.glider && !level.winScreen.activeSelf && !level.failScreen.activeSelf; i++) Engine.Step();
        Engine.Step();

        Console.WriteLine("Landed at height " + level.glider.transform.position.y + ", landing light " + level.landingLight.activeSelf);
        Console.WriteLine("Round: " + (level.winScreen.activeSelf ? "win screen" : level.failScreen.activeSelf ? "fail screen" : "no result"));
        Console.WriteLine("Player1ppt " + level.data.Player1ppt + ", level mark " + level.data.currentUser.levels[level.data.level]
            + ", best points " + level.data.currentUser.levelPoints[level.data.level]);
        return level.winScreen.activeSelf ? 0 : 1;
    }
}
