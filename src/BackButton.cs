/*
 * Button handler that swaps one panel for another, optionally restarts menu music, then plays a
 * click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButton : MonoBehaviour
{
    public GameObject showPanel;
    public GameObject hidePanel;
    public bool shouldPlayMainMenu;

    public void onClick()
    {

        showPanel.SetActive(true);
        hidePanel.SetActive(false);

        // Only back buttons leading to the main menu set this flag.
        if (shouldPlayMainMenu)
        {
            AudioManager.Instance.PlayMenuBG();
        }
        AudioManager.Instance.ButtonClickSound();


    }


}
