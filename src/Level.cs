/*
 * Loads one level's data when the level starts: its saved star count, whether it is unlocked, and
 * its kill targets, time and reward from a text resource named after the level. The object's name
 * must be the level number, because it selects both the PlayerPrefs keys and the resource file.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    public int levelNumber;
    public int starGetting;
    public bool isUnlocked;
    public int time;
    public int reward;
    public int numberToKillStags;
    public int numberToKillDeer1;
    public int numberToKillDeer2;
    public int numberToKillLions;
    public int numberToKillBoar;
    public int numberToKillBears;
    public int numberToKillWolf;

    public void Start()
    {
        SetUpLevel();
    }

    public void SetUpLevel()
    {
        levelNumber = int.Parse(gameObject.name);
        starGetting = PlayerPrefs.GetInt("Level" + levelNumber, 0);
        // With no saved value the default is 1, so only level 1 counts as unlocked; for example,
        // level 3 stays locked while LevelsUnlocked is 2.
        int unLockLevel = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        if (levelNumber <= unLockLevel)
        {
            isUnlocked = true;
        }

        TextAsset fileData = Resources.Load(levelNumber.ToString()) as TextAsset;

        // The resource needs at least eight lines, one integer per line, in the order the next
        // lines read them.
        string[] data = fileData.text.Split(new[] { "\n" }, System.StringSplitOptions.None);

        // int.Parse accepts surrounding whitespace, so a trailing carriage return from Windows
        // line endings still parses.
        numberToKillStags = int.Parse(data[0]);
        numberToKillDeer1 = int.Parse(data[1]);
        numberToKillDeer2 = int.Parse(data[2]);
        numberToKillBears = int.Parse(data[3]);
        numberToKillBoar = int.Parse(data[4]);
        numberToKillWolf = int.Parse(data[5]);
        time = int.Parse(data[6]);
        reward = int.Parse(data[7]);



    }

    /// <summary>
    /// Re-checks the unlock state, for example after LevelsUnlocked has been raised.
    /// </summary>
    public void setLevelStatus()
    {
        int unLockLevel = PlayerPrefs.GetInt("LevelsUnlocked", 1);
        if (levelNumber <= unLockLevel)
        {
            isUnlocked = true;
        }
    }
}
