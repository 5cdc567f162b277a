/*
 * Refreshes the gun lock and equip markers shortly after each enable.
 */
using UnityEngine;

public class UpdateUI : MonoBehaviour
{
	void OnEnable ()
	{
		Invoke ("UpdatePrices", 0.2f);
	}

	private void UpdatePrices ()
	{
		UIManager.Instance.SetPrices (0);
	}
}
