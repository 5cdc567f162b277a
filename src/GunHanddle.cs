using UnityEngine;

/// <summary>
/// The player's gun: one model per gun, and the rounds loaded.
/// </summary>
public class GunHanddle : MonoBehaviour
{
	public GameObject[] guns;
	public int rounds;

	/// <summary>
	/// Shows only the chosen gun and loads its rounds: 3, or 10 once upgraded (UIManager.OnUpgrade).
	/// </summary>
	public void ResetGun ()
	{
		int currentGun = UIManager.Instance.currentGun;
		for (int i = 0; i < guns.Length; i++)
			guns [i].SetActive (i == currentGun);
		rounds = PlayerPrefs.GetInt ("gun_ammo" + currentGun, 3);
	}
}
