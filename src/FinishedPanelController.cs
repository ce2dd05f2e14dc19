/*
 * Sets up the end-of-race panel. On Awake it shows the day or night race button icon for the
 * current scene and decides what the advert button offers. SetupAdvertButton picks the option,
 * stores it in advertButtonType and returns it. Update flips permanentBoostLabel every speed
 * seconds and calls UpdatePermanentBoostLabel, which checks the same conditions again before
 * swapping the label text. In the night scene, Update also dims or brightens the race button and
 * labels by night race availability, and it rewrites the countdown text every frame.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class FinishedPanelController : MonoBehaviour {

	/// <summary>
	/// This is only a starting value, because Awake runs SetupAdvertButton and every branch there
	/// overwrites it.
	/// </summary>
	public AdvertButtonType advertButtonType = AdvertButtonType.ABT_Hide;
	/// <summary>
	/// Only the Android TV branch of SetupAdvertButton turns this navigation on or off.
	/// </summary>
	public GameInputNavigation AdvertNavigation;

	public UILabel advertButtonLabel;
	public UISprite advertButtonIconAd;
	public UISprite advertButtonIconBuy;

	/// <summary>
	/// A race must earn at least 100 coins before a reward video is offered, unless a night race
	/// reward above zero is pending.
	/// </summary>
	private double minAdvertCoins = 100f;

	[Space(20)]
	public UISprite normalRaceButtonSprite;
	public UISprite nightRaceButtonSprite;
	public UISprite defaultShareButtonSprite;
	public UILabel defaultShareButtonLabel;
	public UIButton defaultShareButtonShareFunction;
	public UILabel countdownLabel;
	public UIWidget nextRaceLabel;

	/// <summary>
	/// This is the Time.time at which the next label swap is due; its starting value of 0 makes the
	/// first Update swap at once.
	/// </summary>
	private float timer;
	/// <summary>
	/// Flipped on each swap: false shows the get-boost text and true the remove-ads text.
	/// </summary>
	private bool permanentBoostLabel;
	/// <summary>
	/// The number of seconds between label swaps.
	/// </summary>
	private float speed = 3f;

	void Awake() {
		// Scenes other than Game and Game_Night leave the sprites and the countdown label as they
		// are.
		if (GameUIPanels.ActualScene == SceneType.Game) {
			SwapRaceButtonIcon(false);
		} else if (GameUIPanels.ActualScene == SceneType.Game_Night) {
			SwapRaceButtonIcon(true);
		}

		SetupAdvertButton();
	}

	/// <summary>
	/// Exactly one of the two race sprites is shown, and the countdown label appears only with the
	/// night sprite.
	/// </summary>
	void SwapRaceButtonIcon(bool nightRace) {
		normalRaceButtonSprite.gameObject.SetActive(!nightRace);
		nightRaceButtonSprite.gameObject.SetActive(nightRace);
		countdownLabel.gameObject.SetActive(nightRace);
	}


	/// <summary>
	/// The checks run in order and the first match wins. On Android TV only ownership of the
	/// permanent boost counts. Elsewhere: an owned boost shows a message, every fourth race offers
	/// the boost, a loaded video with enough reward offers the advert, and anything else offers the
	/// boost. For example, race 7 with 150 coins, a loaded video and the Game scene gives the
	/// advert with the dollar label.
	/// </summary>
	public AdvertButtonType SetupAdvertButton() {
		if (PlatformChecker.PlatformType == PlatformTypes.AndroidTV) {
			if (Profile.Instance.data.PermanentBoost) {
				advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Permanent Doubler Active");
				advertButtonType = AdvertButtonType.ABT_ShowOnlyBoostMessage;
				AdvertNavigation.enabled = false;
			} else {
				advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Get Permanent Boost");
				advertButtonType = AdvertButtonType.ABT_ShowBoostButton;
				AdvertNavigation.enabled = true;
			}
		} else {
			if (Profile.Instance.data.PermanentBoost) {
				advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Permanent Doubler Active");
				advertButtonType = AdvertButtonType.ABT_ShowOnlyBoostMessage;
			} else if ((Profile.Instance.data.total.races != 0) && (Profile.Instance.data.total.races % 4 == 0)) {
				advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Get Permanent Boost");
				advertButtonType = AdvertButtonType.ABT_ShowBoostButton;
			} else {
				var raceStats = GameMode.Instance.raceStats as SurvivalStats;
				// A night race with 40 coins still qualifies if GetNightraceReward returns more
				// than zero.
				if (AdvertManager.Instance.IsRewardVideoLoaded(GameController.RevardVideoPlace) && ((raceStats.coins >= minAdvertCoins) || ((GameUIPanels.ActualScene == SceneType.Game_Night) && (GameMode.Instance.GetNightraceReward() > 0)))) {
					if (GameUIPanels.ActualScene == SceneType.Game) {
						advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Dollar Label");
					}
					if (GameUIPanels.ActualScene == SceneType.Game_Night) {
						advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Reputation Label");
					}

					advertButtonType = AdvertButtonType.ABT_ShowAdvertButton;
				} else {
					advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Get Permanent Boost");
					advertButtonType = AdvertButtonType.ABT_ShowBoostButton;
				}
			}
		}

		// The ad icon appears only for the advert option; every other type, including the boost
		// message, shows the buy icon.
		bool show = advertButtonType == AdvertButtonType.ABT_ShowAdvertButton;
		advertButtonIconAd.gameObject.SetActive(show);
		advertButtonIconBuy.gameObject.SetActive(!show);

		return advertButtonType;
	}

	/// <summary>
	/// Alternates the boost label between its two texts, following the same branches as
	/// SetupAdvertButton so the video label and the owned boost's message are left alone.
	/// </summary>
	void UpdatePermanentBoostLabel() {
		if (PlatformChecker.PlatformType == PlatformTypes.AndroidTV) {
			if (!Profile.Instance.data.PermanentBoost) {
				if (!permanentBoostLabel) {
					advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Get Permanent Boost");
				} else {
					advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button.Remove Ads");
				}
			}
		} else {
			// This mirrors the fourth-race branch of SetupAdvertButton, with the boost not owned.
			if (!Profile.Instance.data.PermanentBoost && (Profile.Instance.data.total.races != 0) && (Profile.Instance.data.total.races % 4 == 0)) {
				if (!permanentBoostLabel) {
					advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Get Permanent Boost");
				} else {
					advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button.Remove Ads");
				}
			} else if (!Profile.Instance.data.PermanentBoost) {
				var raceStats = GameMode.Instance.raceStats as SurvivalStats;
				// When the advert option would apply, returning keeps the dollar or reputation
				// label set by SetupAdvertButton.
				if (AdvertManager.Instance.IsRewardVideoLoaded(GameController.RevardVideoPlace) && ((raceStats.coins >= minAdvertCoins) || ((GameUIPanels.ActualScene == SceneType.Game_Night) && (GameMode.Instance.GetNightraceReward() > 0)))) {
					return;
				} else {
					if (!permanentBoostLabel) {
						advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button Get Permanent Boost");
					} else {
						advertButtonLabel.text = Localization.Get("ResultsPanel.FinishWidget.Advert Button.Remove Ads");
					}
				}
			}
		}
	}

	void Update() {
		// The next swap is scheduled speed seconds ahead. For example, a swap at 0 s makes the
		// next one come on the first frame after 3 s.
		if (timer < Time.time) {
			timer = Time.time + speed;
			permanentBoostLabel = !permanentBoostLabel;

			UpdatePermanentBoostLabel();
		}


		// When the night race is available, the button is full and the countdown hidden; otherwise
		// the button and next-race label drop to 0.3 alpha and the countdown shows.
		if (GameUIPanels.ActualScene == SceneType.Game_Night) {
			if (DailyEventController.Instance.IsNightRaceAvailable()) {
				if (nightRaceButtonSprite != null) {
					nightRaceButtonSprite.alpha = 1f;
				}

				if (countdownLabel != null) {
					countdownLabel.alpha = 0;
				}

				if (nextRaceLabel != null) {
					nextRaceLabel.alpha = 1f;
				}
			} else {
				if (nightRaceButtonSprite != null) {
					nightRaceButtonSprite.alpha = 0.3f;
				}

				if (countdownLabel != null) {
					countdownLabel.alpha = 1f;
				}

				if (nextRaceLabel != null) {
					nextRaceLabel.alpha = 0.3f;
				}
			}
		}

		// The text is refreshed every frame in any scene, even while its alpha is 0.
		countdownLabel.text = DailyEventController.Instance.GetNightRaceFormattedCountown();
	}
}
