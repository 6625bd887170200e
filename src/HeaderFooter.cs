/*
 * Keeps the coin balance saved in PlayerPrefs and shown in a label, lets other code set the
 * objective and reward labels through a static instance, and opens the settings and coin panels
 * with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeaderFooter : MonoBehaviour 
{
	public Text coinsText;
	public GameObject settings;
	public GameObject coinDialog;
	#region COINS_MANAGEMENT
	int totalCoins;


	public int TotalCoins
	{
		get{ return totalCoins;}
		// Each assignment saves the value and refreshes coinsText, so that label must be linked
		// before the first set.
		set{ totalCoins = value; 
			PlayerPrefs.SetInt("Coins",value);
			PlayerPrefs.Save();
			coinsText.text = TotalCoins.ToString();
		}
	}

	public Text objectiveText;
	public Text successRewardText;
	#endregion

	public static HeaderFooter Instance;

	void OnEnable()
	{
		// Only the first enabled instance becomes Instance, but later ones still load coins into
		// their own label.
		if(Instance == null)
			Instance = this;


		// With no saved value this starts at 750, and the property writes it back at once.
		TotalCoins = PlayerPrefs.GetInt("Coins",750);

	}

	/// <summary>
	/// Fails unless some instance has been enabled first, as Instance is null until then.
	/// </summary>
	public static void SetObjectiveText(string str)
	{
		Instance.objectiveText.text = str;
	}

	public static void SetRewardText(int reward)
	{
		Instance.successRewardText.text = reward.ToString();
	}

	public void SettingsButtonClicked()
	{
		SoundManager.PlayFX (SoundManager.FX.ButtonClick);
		settings.SetActive (true);
	}

	public void MoreCashButtonClicked()
	{
		SoundManager.PlayFX (SoundManager.FX.ButtonClick);
		coinDialog.SetActive (true);
	}
}
