/*
 * Runs the in-game HUD: an FPS counter, the targeted enemy's health bar, weapon and ammo readouts,
 * the danger alert, radar choice, pause and quit flows, and buttons that forward to the player.
 * Update counts FPS every frame, and FixedUpdate shows or hides the enemy bar once the game has
 * started. ResetUI must run before the enemy bar is drawn, since it stores the bar size used for
 * scaling. Pause and quit set Time.timeScale to 0, and resuming or the post-loading step sets it
 * back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityStandardAssets.CrossPlatformInput;

public class UIManager : MonoBehaviour{

	public static UIManager instance;

	[Header("References")]
	public RectTransform canvasRect;

	[Header("Game Interface")]
	public GameObject InterfaceScreen;
	public RectTransform crossHair;
	public GameObject CoverJumpButton;
	public Image fireReload;
	public Text fireAmmo;
	public Text maxAmmo;
	public Text weaponName;
	public Text subweaponName;
	[Space(10)]
	public GameObject PistolIcon;
	public GameObject RifleIcon;
	public GameObject ShotgunIcon;
	public GameObject MachinegunIcon;
	public GameObject BazookaIcon;
	public Image WeaponIcon;
	public Slider PlayerHealth;
	public Slider PlayerArmor;
	public Text EnemiesLeft;
	public GameObject EnemiesAlerted;
	public GameObject FireButton;
	public Joystick joystick;
	public Image AlertDangerImage;
	Tween dangerTween;
	public DamageDirectionHandler damageDirectionHandler;
	public RectTransform healthBar;
	public Image healthBarFill;
	public Vector2 hbStartSize;
	Enemy prevEnemy;
	Tween healthTween;
	[Space(10)]
	public EndScreen EndScreen;
	[Space(10)]
	public Text roomCount;
	[Space(10)]
	public GameObject PauseScreen;
	[Space(10)]
	public Radar firstRadar;
	public Radar secondRadar;
	public Radar currentRadar;
	public Text FPS;
	float accum = 0; // FPS accumulated over the interval
	int frames = 0; // Frames drawn over the interval
	float timeleft; // Left time for current interval
	float updateInterval = 0.5f;


	bool axisSet = false;

	public void Init(){
		instance = this;
	}

	// Counted on unscaled time, so a pause (time scale 0) does not stall or spoil the average.
	void Update(){
		timeleft -= Time.unscaledDeltaTime;
		// Adds this frame's instantaneous rate; e.g. 30 frames of 1/60 s sum to 1800, and 1800/30
		// shows 60 FPS.
		accum += 1/Time.unscaledDeltaTime;
		frames++;
		if(timeleft <= 0){
			FPS.text = Mathf.RoundToInt(accum/frames) + " FPS";
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}

	void FixedUpdate(){

		if(!GameManager.instance.GameStarted){
			return;
		}

		if(GameManager.instance.player.targetEnemy != null){
			EnemyHealthbar(GameManager.instance.player.targetEnemy);
		}else{
			if(healthBar.gameObject.activeSelf){
				healthBar.gameObject.SetActive(false);
			}
		}
	}

	public void SetCurrentRadar(int level){
		// Level 0 uses the first radar; any other value uses the second.
		if(level == 0){
			currentRadar = firstRadar;
			firstRadar.gameObject.SetActive(true);
			secondRadar.gameObject.SetActive(false);
		}else{
			currentRadar = secondRadar;
			firstRadar.gameObject.SetActive(false);
			secondRadar.gameObject.SetActive(true);
		}
	}

	public void ResetUI(){
		timeleft = updateInterval;
		// Captures the bar's designed size as the full-scale reference for EnemyHealthbar.
		hbStartSize = healthBar.sizeDelta;
		InterfaceScreen.SetActive(true);
		EndScreen.gameObject.SetActive(false);
	}

	public void ShowPauseScreen(){
		PauseScreen.SetActive(true);
		MenuManager.instance.TopBar.SetActive(true);
		InterfaceScreen.SetActive(false);
		ObjectiveManager.instance.OpenPauseObjectives();
		// Freezing time scale stops scaled gameplay while paused; ClosePauseScreen restores it to
		// 1.
		Time.timeScale = 0;
	}

	public void ClosePauseScreen(){
		PauseScreen.SetActive(false);
		MenuManager.instance.TopBar.SetActive(false);
		InterfaceScreen.SetActive(true);
		// Also hides the settings panel that OpenPauseOptions may have opened.
		MenuManager.instance.SettingsMenu.SetActive(false);
		ObjectiveManager.instance.ClosePauseObjectives();
		Time.timeScale = 1;
	}

	public void QuitToMenu(){
		// Time stays frozen during the fake load; the callback stops the game before restoring
		// time scale.
		Time.timeScale = 0;

		SoundManager.instance.StopAllMusic();

		LoadingScreen.Instance.LoadFake(QuitToMenuAfterLoadingScreen);
	}

	public void QuitToMenuAfterLoadingScreen(){
		GameManager.instance.StopGame();
		MenuManager.instance.ShowMenu();
		SoundManager.instance.PlayMenu();
		Time.timeScale = 1;
	}

	public void QuitToCustomize(){
		Time.timeScale = 0;

		SoundManager.instance.StopAllMusic();

		LoadingScreen.Instance.LoadFake(QuitToCustomizeAfterLoadingScreen);
	}

	void QuitToCustomizeAfterLoadingScreen(){
		GameManager.instance.StopGame();
		MenuManager.instance.ShowMenu();
		SoundManager.instance.PlayMenu();
		Time.timeScale = 1;
		// Same as quitting to the menu, but opens the customization screen once the menu is shown.
		MenuManager.instance.ShowCustomizeMenu();
	}

	public void OpenPauseOptions(){
		MenuManager.instance.SettingsMenu.SetActive(true);
	}

	public void OpenPauseConsumables(){

	}


	public void ShowEndScreen(LevelManager.CampaignStats stats){
		InterfaceScreen.SetActive(false);
		EndScreen.ShowEndScreen(stats);
	}

	public void HideEndScreen(){
		EndScreen.CloseEndScreen();
	}

	public void ShowObjectiveScreen(){

	}

	public void HideObjectiveScreen(){

	}

	public void PlayerHealthBar(Database.CharacterStats player){
		PlayerHealth.maxValue = player.MaxHealth;
		PlayerHealth.value = player.Health;

	}

	public void PlayerArmorBar(float currentArmor, float maxArmor){
		PlayerArmor.maxValue = maxArmor;
		PlayerArmor.value = currentArmor;
	}

	public void EnemyHealthbar(Enemy enemy){
		//set the size for far away and close up
		Vector3 worldPosition = GameManager.instance.mainCam.WorldToScreenPoint(enemy.healthBarPoint.position);
		healthBar.position = worldPosition;

		float dist = Vector3.Distance(GameManager.instance.player.transform.position,enemy.gameObject.transform.position);

		// The bar is full size within 15 units and shrinks with distance down to half size; e.g. a
		// 100-wide bar at 20 units becomes 75, and at 30 units or more it stays 50.
		float clampDivider = dist/15;

		healthBar.sizeDelta = new Vector2(
			Mathf.Clamp(hbStartSize.x/clampDivider,hbStartSize.x/2,hbStartSize.x),
			Mathf.Clamp(hbStartSize.y/clampDivider,hbStartSize.y/2,hbStartSize.y)
		);

		float maxHealth = GameManager.instance.player.targetEnemy.maxHealth;
		float curHealth = GameManager.instance.player.targetEnemy.Health;
	
		float newValue = curHealth/maxHealth;

		// A change on the same enemy animates the fill over half a second; a new target snaps the
		// fill and becomes prevEnemy.
		if(prevEnemy != null && prevEnemy.gameObject.GetInstanceID() == enemy.gameObject.GetInstanceID() && healthBarFill.fillAmount != newValue){
			healthTween = healthBarFill.DOFillAmount(newValue,0.5f);
		}else{
			// If health was already transitioning, then completely fill the line to its intended value
			if(healthTween != null)
			healthTween.Kill();

			healthBarFill.fillAmount = newValue;
			prevEnemy = enemy;
		}

		healthBar.gameObject.SetActive(true);
	}

	public void GetDamage(Transform player, Transform source){
		damageDirectionHandler.GetDamage(player,source);
	}

	public void SetWeaponLabel(Weapon weapon){
		weaponName.text = weapon.NameIngame;
		subweaponName.text = weapon.SubnameIngame;

		// All five type icons are hidden; WeaponIcon keeps its previous sprite when the weapon has
		// none.
		PistolIcon.SetActive(false);
		RifleIcon.SetActive(false);
		ShotgunIcon.SetActive(false);
		MachinegunIcon.SetActive(false);
		BazookaIcon.SetActive(false);

		if(weapon.Icon != null){
			WeaponIcon.sprite = weapon.Icon;
		}
	}

	public void SetAmmo(int _ammo, int _maxAmmo){
		fireAmmo.text = ""+_ammo;
		// With unlimited ammo the maximum shows 999 whatever the weapon's capacity.
		maxAmmo.text = ""+(Account.instance.UnlimitedAmmo ? 999 : _maxAmmo);
	}

	public void Reload(float reloadSpeed){
		// The fill drains from 1 to 0 over reloadSpeed seconds, then the player's ReloadComplete
		// is called.
		fireReload.fillAmount = 1;
		fireReload.DOFillAmount(0,reloadSpeed).OnComplete(GameManager.instance.player.ReloadComplete);
	}

	public void AlertDanger(){
		// Returning while the image is active keeps a second looping tween from starting.
		if(AlertDangerImage.gameObject.activeSelf){
			return;
		}
		AlertDangerImage.gameObject.SetActive(true);
		AlertDangerImage.color = new Color(AlertDangerImage.color.r,AlertDangerImage.color.g,AlertDangerImage.color.b,0);

		// Starting at alpha 0, the relative fade rises by 0.3 over 0.3 seconds and loops back and
		// forth until StopAlertDanger kills it.
		dangerTween = AlertDangerImage.DOFade(0.3f,0.3f).SetRelative().SetLoops(-1,LoopType.Yoyo);
	}

	public void StopAlertDanger(){
		dangerTween.Kill();
		AlertDangerImage.gameObject.SetActive(false);
	}

	public void UpdateEnemiesLeft(int enemies, int maxEnemies){
		EnemiesLeft.text = enemies + "/" + maxEnemies;
	}

	public void PressNextWeapon(){
		GameManager.instance.player.NextWeapon();
	}

	public void PressPreviousWeapon(){
		GameManager.instance.player.PreviousWeapon();
	}

	public void PressReload(){
		GameManager.instance.player.Reload();
	}

	public void PressFire(){
		GameManager.instance.player.StartFiring();
	}

	public void ReleaseFire(){
		GameManager.instance.player.StopFiring();
	}

	/// <summary>
	/// Minutes are not padded, e.g. 125.7 gives 2:05.
	/// </summary>
	public string ConvertToTime (float time){
		return string.Format("{0:0}:{1:00}", Mathf.Floor(time / 60), Mathf.Floor(time % 60)) ; // this rounds to the last second thats passed
	}
}
