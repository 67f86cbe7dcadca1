/*
 * Builds a numbered list of level objectives into a TextMesh when the scene starts. The goal
 * settings come from the GameData component on the object tagged GameController, which Awake
 * caches so Start can read it. Each goal that is set adds one line and advances the counter, so
 * the numbers stay consecutive however many goals are skipped.
 */
using UnityEngine;

public class ReadObjectives : MonoBehaviour
{
    public TextMesh texts;

    private GameData getGameData;

    private void Awake()
    {
        getGameData = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameData>();

    }

    private void Start()
    {
        texts.text = string.Empty;
        int countObjective = 1;
        if (getGameData.extraObjective != string.Empty)
        {
            texts.text += countObjective + " - ";
            texts.text += getGameData.extraObjective + "\n";
            countObjective++;
        }
        if (getGameData.LevelRings > 0)
        {
            texts.text += countObjective + " - ";
            texts.text += "Get all the " + getGameData.LevelRings + " rings\n";
            countObjective++;
        }
        // The literal "None" means there is no trick goal; any other value, including an empty
        // string, adds a line.
        if (getGameData.LevelTrick != "None")
        {
            texts.text += countObjective + " - ";
            texts.text += "Make the trick '" + getGameData.LevelTrick + "' close to the ground\n";
            countObjective++;
        }
        if (getGameData.LevelScore > 0)
        {
            texts.text += countObjective + " - ";
            texts.text += "Score more than " + getGameData.LevelScore + "pts\n";
            countObjective++;
        }
        if (getGameData.LandObjective)
        {
            texts.text += countObjective + " - ";
            texts.text += "Land safely on a flat surface\n";
            countObjective++;
        }
        // The closing line is always appended, even when no objective was listed.
        texts.text += "\nGood Luck!";

    }
}
