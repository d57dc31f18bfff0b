using UnityEngine;

public class PopupManager : TSingleton<PopupManager> {

	public Rate ratePopup;
	public SkipLevel skipPopup;
	public Notification notification;

	private int countDie;
	// count the number time that player died to show skip popup
	private int idLevel;
	private int frequence_Skip;
	// frequence_Skip: show skip level popup after countDie == minShowSkip + frequence_Skip * addCountSkip
	private int countSkip;

	// get data game config
	private GameValue configGame;
	// get level locked
	private int levelMaxLocked;

	void Start()
	{
		configGame = TSingleton<GameValue>.Instance;
	}

	public void ShowRate(int id)
	{
		// Shows at minLevelRate and every frequence_ShowRate levels after it. With min 5 and
		// frequency 3, that is levels 5, 8, 11. The frequency must be non-zero, or the modulo
		// throws.
		if (id >= configGame.server.minLevelRate && (id - configGame.server.minLevelRate) % configGame.server.frequence_ShowRate == 0) {
			ratePopup.Show ();
		}
	}

	public void ShowSkipLevel(int id)
	{
		levelMaxLocked = TSingleton<GameValue>.Instance.player.max_level;
		// Only levels at or beyond max_level count deaths.
		if (id < levelMaxLocked)
			return;

		if (idLevel != id) {
			idLevel = id;
			countDie = 0;
			countSkip = 0;
		}
		countDie ++;
		// Counters reset when the level changes. With minShowSkip 3 and addCountSkip 2, the popup
		// shows after 3 deaths, then after 5 more, then after 7 more.
		if (countDie >= configGame.server.minShowSkip + countSkip * configGame.server.addCountSkip) {
			countDie = 0;
			countSkip ++;
			skipPopup.Show();
		}
	}

	public void ShowPopupNotification(TypeNotification type, int value = 0)
	{
		TSingleton<SoundManager>.Instance.PlaySFX_UI(SoundType.UI_BonusVideo);
		notification.Config(type, value);
		notification.Show();
	}
}
