/*
 * Drives one round of a turret game in Unity. Start applies the saved language, then LoadScene
 * reads PlayerPrefs for upgrade levels, settings, score and the round number, fills the
 * between-round panel and computes the round's reward. NextRound hides that panel, shows the
 * combat HUD and calls CalculateRound, which places ships at once and creates air groups inactive,
 * each with a launch time. Each frame Update turns the selected turret from CnControls axes,
 * passes the fire button to the weapon scripts, updates the rocket sight, wakes air groups whose
 * time has come and animates the score. Weapon and enemy scripts report back through AddPoint, the
 * RemovePatrons methods, RemovLives and CheckOutEnemies, which end the round through MyBodyScript;
 * the other public methods serve UI buttons, settings and scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DefenderController : MonoBehaviour {

	public Transform mainCameraTransform;
	public Transform globalLight;
	public GameObject dayWater;
	public GameObject nightWater;
	public Transform canvas;
	public GameObject panelURLGoogle;
	public Text textPanelURL;
	public Text textPanelURLok;
	public Text textPanelURLno;
	public Text textRate;
	public Text textButtonRate;
	public Transform groupRadar;
	public Transform radar;
	/// <summary>
	/// Running total: LoadScene adds the saved score and AddPoint adds each award at once, while
	/// the label catches up through canvasScore and deltaScore.
	/// </summary>
	public int score = 0;
	/// <summary>
	/// Value currently shown in textScore; Update raises it by 50 per frame while deltaScore is
	/// positive.
	/// </summary>
	private int canvasScore = 0;
	/// <summary>
	/// Points awarded but not yet shown; AddPoint raises it and Update counts it down in steps of
	/// 50.
	/// </summary>
	private int deltaScore = 0;
	public Text textScore;
	/// <summary>
	/// Ammo counters are reset by LoadScene (700, 200, 100) and lowered by the RemovePatrons
	/// methods, which repaint the HUD value.
	/// </summary>
	private int countPatronsZenitka = 0;
	private int countPatronsPushka = 0;
	private int countPatronsRPG = 0;
	/// <summary>
	/// One air group waiting for launch: the spawned group, the dTime in seconds at which Update
	/// activates it, and whether that has happened yet.
	/// </summary>
	private class BomberGroup{
		public Transform group;
		public float time;
		public bool isActiv;
	}
	public Transform zenitkaGlobal;
	public Transform zenitkaBashnya;
	public Transform zenitkaPointCamera;
	public Transform zenitkaMushka;
	public Transform pushkaGlobal;
	public Transform pushkaBashnya;
	public Transform pushkaPointCamera;
	public Transform pushkaMushka;
	public Transform rPGGlobal;
	public Transform rPGBashnya;
	public Transform rPGPointCamera;
	public Transform rPGMushka;
	public Transform racetnicaGlobal;
	public Transform racetnicaBashnya;
	public Transform racetnicaMushka;
	public Transform prefRacetnica;
	public GameObject prefAutoZenitka;
	public Transform autoZenitkaBashnya;
	public GameObject prefRaketnica;
	public List<GameObject> listDopRacket;
	public Transform buttonPushka_contur;
	public Transform GroupShip;
	public Transform GroupBomber;
	public Transform prefShturmovik;
	public GameObject minePole;
	public GameObject minePole2;
	public GameObject minePole3;
	public Sprite spriteZenitka;
	public Sprite spriteZenitkaA;
	public Sprite spritePushka;
	public Sprite spritePushkaA;
	public Sprite spriteRPG;
	public Sprite spriteRPGA;
	public Sprite spriteRaketnica;
	public Sprite spriteRaketnicaA;
	public Sprite OnSound;
	public Sprite OffSound;
	public Transform shop;
	public Transform prefPanelError;
	/// <summary>
	/// True while the between-round panel is up; the settings and menu toggles use it to swap that
	/// panel with their own, and ReloadGame uses it to only close the menu.
	/// </summary>
	private bool openNextRound = false;
	public Material DefaultSkyBox;
	public Material nightSkyBox;
	public List<Transform> listShips;
	/// <summary>
	/// Rounded dTime seen on the last launch check, so Update scans the air lists only once per
	/// change of that rounded second.
	/// </summary>
	private int tekTime;
	/// <summary>
	/// Seconds of play in the current round; it stops while paused, and CheckOutEnemies resets it
	/// to time the two-second delay before GoodEndGame.
	/// </summary>
	private float dTime = 0.0f;
	public int valueSound;
	public int valueSensitive;
	private bool vibroPopadanie;
	private bool vibroFire;
	private bool useJoystick;
	private bool goodEndGame = false;
	/// <summary>
	/// Selected weapon: 1 Zenitka, 2 Pushka, 3 RPG, 4 Racetnica; it starts at 0, so the first
	/// SetPushku call from CalculateRound always goes through.
	/// </summary>
	private int thisGun;
	private bool fire = false;
	/// <summary>
	/// Health in the range 0 to 100, shown by SetCanvasLives as slider value and percent text.
	/// </summary>
	private int lives = 0;
	/// <summary>
	/// Set by CalculateRound and FullLives, cleared when lives hit zero or no enemies remain; it
	/// gates the rocket sight and the air-group launches in Update.
	/// </summary>
	private bool start = false;
	private List<BomberGroup> listBomberGroup;
	private List<ShturmovikClass> listShturmovikov;
	private int roundMoney = 0;
	/// <summary>
	/// Ship currently under the rocket sight, kept between frames so ReloadFire can hand it to
	/// RacetnicaScript.
	/// </summary>
	private Transform isCel;
	public GameObject panelLoad;
	/// <summary>
	/// Double-speed toggle state; OpenCloseMenu clears it when the menu closes because speed is
	/// then reset to 1.
	/// </summary>
	private bool DoablSpeed = false;
	public GameObject textPopal;
	public Text valuePopal;
    private bool pause = false;
    private int lang = 0;

    // Use this for initialization
    void Start () {
            // Language must be applied before LoadScene because LoadScene reads lang to build the
            // round title and the rating prompt texts.
            lives = 100;
		// Any stored value other than 0, including a key set to another number, selects the
		// English labels.
		if(PlayerPrefs.GetInt("lang") == 0){
			SetLangvich(0);
		}else{
			SetLangvich(1);
		}
        SetCanvasLives();
        fire = false;
        pause = false;
        LoadScene();
        // OnDestroy removes this handler again, so the static sceneLoaded event keeps no reference
        // to a destroyed controller.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
    }

    void OnDestroy() {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    /// <summary>
    /// Writes every fixed UI label by hierarchy path under canvas; the paths must match the scene
    /// or Find returns null and the GetComponent call throws. Index 0 writes the Russian labels,
    /// any other value the English ones.
    /// </summary>
    private void SetLangvich(int index){
        lang = index;
		if(index == 0){
			canvas.Find("GroupPopal/Text").GetComponent<Text>().text = "убил";
			canvas.Find("PanelNext/ButtonMenu/Text").GetComponent<Text>().text = "Меню";
			canvas.Find("PanelNext/ButtonAngar/Text").GetComponent<Text>().text = "Склад";
			canvas.Find("PanelNext/ButtonNext/Text").GetComponent<Text>().text = "Начать";
			canvas.Find("GameOver/TextGameOwer").GetComponent<Text>().text = "Игра окончена";
			canvas.Find("Menu/Reload/Text").GetComponent<Text>().text = "Переиграть";
			canvas.Find("Menu/MainMenu/Text").GetComponent<Text>().text = "Главное меню";
			canvas.Find("Menu/Raiting/Text").GetComponent<Text>().text = "Рейтинги";
			canvas.Find("Menu/Achivment/Text").GetComponent<Text>().text = "Достижения";
			canvas.Find("Menu/Exit/Text").GetComponent<Text>().text = "Выход";
			canvas.Find("GroupSettings/Text").GetComponent<Text>().text = "Настройки";
			canvas.Find("GroupSettings/TextSound").GetComponent<Text>().text = "Громкость";
			canvas.Find("GroupSettings/TextSensitiv").GetComponent<Text>().text = "Чувствительность";
			canvas.Find("GroupSettings/TogglePopadanie/Label").GetComponent<Text>().text = "Виброотклик попадания";
			canvas.Find("GroupSettings/ToggleFire/Label").GetComponent<Text>().text = "Виброотклик пушки";
			canvas.Find("GroupSettings/ToggleUseJoystick/Label").GetComponent<Text>().text = "Использовать джойстик";
			panelLoad.transform.Find("Text").GetComponent<Text>().text = "Загрузка уровня";
		}else{
			canvas.Find("GroupPopal/Text").GetComponent<Text>().text = "kill";
			canvas.Find("PanelNext/ButtonMenu/Text").GetComponent<Text>().text = "Menu";
			canvas.Find("PanelNext/ButtonAngar/Text").GetComponent<Text>().text = "Shop";
			canvas.Find("PanelNext/ButtonNext/Text").GetComponent<Text>().text = "Start";
			canvas.Find("GameOver/TextGameOwer").GetComponent<Text>().text = "Game over";
			canvas.Find("Menu/Reload/Text").GetComponent<Text>().text = "Again";

			canvas.Find("Menu/MainMenu/Text").GetComponent<Text>().text = "Main menu";
			canvas.Find("Menu/Raiting/Text").GetComponent<Text>().text = "Leaderboard";
			canvas.Find("Menu/Achivment/Text").GetComponent<Text>().text = "Achievements";
			canvas.Find("Menu/Exit/Text").GetComponent<Text>().text = "Exit";
			canvas.Find("GroupSettings/Text").GetComponent<Text>().text = "Settings";
			canvas.Find("GroupSettings/TextSound").GetComponent<Text>().text = "Volume";
			canvas.Find("GroupSettings/TextSensitiv").GetComponent<Text>().text = "Sensitivity";
			canvas.Find("GroupSettings/TogglePopadanie/Label").GetComponent<Text>().text = "Haptic feedback of contact";
			canvas.Find("GroupSettings/ToggleFire/Label").GetComponent<Text>().text = "Haptic feedback gun";
			canvas.Find("GroupSettings/ToggleUseJoystick/Label").GetComponent<Text>().text = "Use joystick";
			panelLoad.transform.Find("Text").GetComponent<Text>().text = "Loading";
		}
	}

	/// <summary>
	/// Reads all saved state for the round about to start. PlayerPrefs.GetInt returns 0 for a
	/// missing key, so a fresh install gets base weapons, the day scene, zero score and round 1.
	/// Upgrade levels are cumulative: each "&gt;=" check adds one feature, so level 3 turns on
	/// everything from levels 1 to 3.
	/// </summary>
	private void LoadScene(){
		// Пушка
		int pushka =  PlayerPrefs.GetInt("Pushka");
		// The model is swapped first, then the level also sets the bullet level on PushkaScript
		// from 2 upward.
		ReloadPushka(pushka);
		if(pushka >= 2){
			gameObject.GetComponent<PushkaScript>().livelBullet = 2;
		}
		// Зенитка	
		int zenitka =  PlayerPrefs.GetInt("Zenitka");
		ReloadZenitka(zenitka);
		if(zenitka >= 1){
			gameObject.GetComponent<ZenikaScript>().secondStvol = true;
		}
		if(zenitka >= 2){
			gameObject.GetComponent<ZenikaScript>().Tracer = true;
		}
		if(zenitka >= 3){
			gameObject.GetComponent<ZenikaScript>().livelBullet = 2;
		}
	
		// Авто Зенитка
		int autoZenitka =  PlayerPrefs.GetInt("AutoZenitka");
		ReloadAutoZenitka(autoZenitka);
		if(autoZenitka >= 1){
			prefAutoZenitka.SetActive(true);
		}
		if(autoZenitka >= 2){
			prefAutoZenitka.GetComponent<AutoZenitkaScript>().livelBullet = 2;
		}
		// Ракетница
		int raketnica =  PlayerPrefs.GetInt("Raketnica");
		// Level 1 shows the Racetnica and enables its button, level 2 adds the extra racks and a
		// second bullet, level 3 sets autoGun.
		if(raketnica >= 1){
			prefRaketnica.SetActive(true);
			canvas.Find("ButtonRacetnica").GetComponent<Button>().interactable = true;
		}if(raketnica >= 2){
			foreach(GameObject obj in listDopRacket){
				obj.SetActive(true);
			}
			prefRaketnica.GetComponent<RacetnicaScript>().isSecondBullet = true;
		}if(raketnica >= 3){
			prefRaketnica.GetComponent<RacetnicaScript>().autoGun = true;
		}
		// Мины
		int mine =  PlayerPrefs.GetInt("mine");
		if(mine >= 1){
			minePole.SetActive(true);
		}if(mine >= 2){
			minePole2.SetActive(true);
		}if(mine >= 3){
			minePole3.SetActive(true);
		}

		// Забинтоваться
		if(PlayerPrefs.HasKey("kit")){
			canvas.Find("ValueKit").GetComponent<Text>().text = PlayerPrefs.GetInt("kit").ToString();
		}

        // Счет
        canvas.Find("ValueMoney").GetComponent<Text>().text = GetMoney().ToString();
		// Замена времени суток
		int tmpRound =  PlayerPrefs.GetInt("round") + 1;
		// Compares float and integer division, which are equal only when tmpRound is a multiple of
		// 3: round 6 gives 2.0 == 2 and switches to night water, skybox and dim light, while round
		// 4 gives 1.33 against 1 and stays in day.
		if(tmpRound/3.0f == tmpRound/3){
			dayWater.SetActive(false);
			nightWater.SetActive(true);
			gameObject.GetComponent<Skybox>().material = nightSkyBox;
			globalLight.GetComponent<Light>().intensity = 0.1f;
		}

		// Общий Счет
		score += PlayerPrefs.GetInt("score");
		canvasScore = score;
		deltaScore = 0;
		textScore.text = canvasScore.ToString();

		// Патроны
		countPatronsZenitka = 700;
		countPatronsPushka = 200;
		countPatronsRPG = 100;

		// Начало игры
		GameObject.Find("MyBody").transform.GetComponent<MyBodyScript>().EndGame();

		// Количество самолетов и кораблей в этом раунде
		int countShip = CalculateShips1();
		int countShip2 = CalculateShips2();
        int countShip3 = CalculateShips3();
        int countAir = CalculateAir1();
		int countAir2 = CalculateAir2();
		// Вычисли награду этого раунда
		roundMoney = countShip * 18 + countShip2 * 12 + countShip3 * 8 + countAir * 20 + countAir2 * 12;

		// Следующий уровень панель
		canvas.Find("PanelNext").gameObject.SetActive(true);
		canvas.Find("PanelNext/Ship_1/Text").GetComponent<Text>().text = countShip.ToString();
		canvas.Find("PanelNext/Ship_2/Text").GetComponent<Text>().text = countShip2.ToString();
		canvas.Find("PanelNext/Ship_3/Text").GetComponent<Text>().text = countShip3.ToString();
		canvas.Find("PanelNext/Air_01/Text").GetComponent<Text>().text = countAir.ToString();
		canvas.Find("PanelNext/Air_02/Text").GetComponent<Text>().text = countAir2.ToString();
		if(lang == 0){
			canvas.Find("PanelNext/ThisRound").GetComponent<Text>().text = "Уровень "+tmpRound.ToString();
		}else{
			canvas.Find("PanelNext/ThisRound").GetComponent<Text>().text = "Round " + tmpRound.ToString();
		}
		canvas.Find("PanelNext/roundMoney").GetComponent<Text>().text = "+ "+roundMoney.ToString();

		canvas.Find("Patrons/ZenitkaGroup/Value").GetComponent<Text>().text = countPatronsZenitka.ToString();
		canvas.Find("Patrons/PushkaGroup/Value").GetComponent<Text>().text = countPatronsPushka.ToString();
		canvas.Find("Patrons/RPGGroup/Value").GetComponent<Text>().text = countPatronsRPG.ToString();
		// Marks the between-round panel as open for the settings and menu toggles.
		openNextRound = true;

		// Звук
		valueSound = PlayerPrefs.GetInt("Sound");
		SetCanvasValueSound(valueSound);
		// Чувственность
		valueSensitive = PlayerPrefs.GetInt("Sensitive");
		SetCanvasValueSensitive(valueSensitive);
		// VibroPopadanie
		if(PlayerPrefs.GetInt("VibroPopadanie") == 0){
			vibroPopadanie = false;
			SetCanvasValueToglePopadanie(0);
		}else{
			vibroPopadanie = true;
			SetCanvasValueToglePopadanie(1);
		}
		// чУВСТВИТЕЛЬНОСТЬ
		SetCanvasValueSensitive(valueSensitive);
		// VibroFire
		if(PlayerPrefs.GetInt("VibroFire") == 0){
			vibroFire = false;
			SetCanvasValueTogleFire(0);
		}else{
			vibroFire = true;
			// PushkaScript gets the flag only when it is on; when off, its own value is left as it
			// is.
			gameObject.GetComponent<PushkaScript>().vibroFire = true;
			SetCanvasValueTogleFire(1);
		}
		// UseJoystick
		if(PlayerPrefs.GetInt("UseJoystick") == 0){
			useJoystick = false;
			SetCanvasValueTogleUseJoystick(0);
		}else{
			useJoystick = true;
			SetCanvasValueTogleUseJoystick(1);
		}

        // Хлопушка для интернета

        if (tmpRound >3 && PlayerPrefs.GetInt("OpenURL") == 0) {
            PlayerPrefs.SetInt("OpenURL", 1);
            PlayerPrefs.Save();
            if (lang == 0) {
                textPanelURL.text = "Понравилась игра?";
                textPanelURLok.text = "Да";
                textPanelURLno.text = "Нет";
                textRate.text = "Поставьте оценку и оставьте отзыв";
                textButtonRate.text = "Перейти";
            } else {
                textPanelURL.text = "Like the game?";
                textPanelURLok.text = "Yes";
                textPanelURLno.text = "No";
                textRate.text = "Rate and leave feedback";
                textButtonRate.text = "Follow";
            }
            panelURLGoogle.SetActive(true);
        }
    }
    /// <summary>
    /// Sets the Zenitka barrel model for an upgrade level: 0 shows the plain cylinders, 1 and 2
    /// show the Stvol barrels at normal scale, 3 shows them scaled 1.2 in x and y. Any other value
    /// changes nothing.
    /// </summary>
    private void ReloadZenitka(int index){
		if(index == 0){
			zenitkaBashnya.Find("Box007/Box001/Cylinder002").gameObject.SetActive(true);
			zenitkaBashnya.Find("Box007/Box001/Stvol").gameObject.SetActive(false);
			zenitkaBashnya.Find("Box007/Box001/Stvol").localScale =  new Vector3(1,1,1);
			zenitkaBashnya.Find("Box007/Box002/Cylinder001").gameObject.SetActive(true);
			zenitkaBashnya.Find("Box007/Box002/Stvol").gameObject.SetActive(false);
			zenitkaBashnya.Find("Box007/Box002/Stvol").localScale =  new Vector3(1,1,1);
		}
		if(index == 1){
			zenitkaBashnya.Find("Box007/Box001/Cylinder002").gameObject.SetActive(false);
			zenitkaBashnya.Find("Box007/Box001/Stvol").gameObject.SetActive(true);
			zenitkaBashnya.Find("Box007/Box001/Stvol").localScale =  new Vector3(1,1,1);
			zenitkaBashnya.Find("Box007/Box002/Cylinder001").gameObject.SetActive(false);
			zenitkaBashnya.Find("Box007/Box002/Stvol").gameObject.SetActive(true);
			zenitkaBashnya.Find("Box007/Box002/Stvol").localScale =  new Vector3(1,1,1);
		}if(index == 2){
			zenitkaBashnya.Find("Box007/Box001/Cylinder002").gameObject.SetActive(false);
			zenitkaBashnya.Find("Box007/Box001/Stvol").gameObject.SetActive(true);
			zenitkaBashnya.Find("Box007/Box001/Stvol").localScale =  new Vector3(1,1,1);
			zenitkaBashnya.Find("Box007/Box002/Cylinder001").gameObject.SetActive(false);
			zenitkaBashnya.Find("Box007/Box002/Stvol").gameObject.SetActive(true);
			zenitkaBashnya.Find("Box007/Box002/Stvol").localScale =  new Vector3(1,1,1);
		}if(index == 3){
			zenitkaBashnya.Find("Box007/Box001/Cylinder002").gameObject.SetActive(false);
			zenitkaBashnya.Find("Box007/Box001/Stvol").gameObject.SetActive(true);
			zenitkaBashnya.Find("Box007/Box001/Stvol").localScale =  new Vector3(1.2f,1.2f,1);
			zenitkaBashnya.Find("Box007/Box002/Cylinder001").gameObject.SetActive(false);
			zenitkaBashnya.Find("Box007/Box002/Stvol").gameObject.SetActive(true);
			zenitkaBashnya.Find("Box007/Box002/Stvol").localScale =  new Vector3(1.2f,1.2f,1);
		}
	}

	/// <summary>
	/// Level 0 shows Stvol_1; levels 1 and 2 show Stvol_2; other values leave both as they are.
	/// </summary>
	private void ReloadPushka(int index){
		if(index == 0){
			pushkaBashnya.Find("Stvol_1").gameObject.SetActive(true);
			pushkaBashnya.Find("Stvol_2").gameObject.SetActive(false);
		}
		if(index == 1){
			pushkaBashnya.Find("Stvol_1").gameObject.SetActive(false);
			pushkaBashnya.Find("Stvol_2").gameObject.SetActive(true);
		}
		if(index == 2){
			pushkaBashnya.Find("Stvol_1").gameObject.SetActive(false);
			pushkaBashnya.Find("Stvol_2").gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Level 1 shows the cylinders, level 2 the Stvol barrels scaled 1.2; level 0 leaves the model
	/// untouched since the whole turret stays hidden then.
	/// </summary>
	private void ReloadAutoZenitka(int index){
		Transform tmpBashnya = autoZenitkaBashnya.Find("autoBashnya_2/Bashnya/Box007");
		if(index == 1){
			tmpBashnya.Find("Box001/Cylinder002").gameObject.SetActive(true);
			tmpBashnya.Find("Box001/Stvol").gameObject.SetActive(false);
			tmpBashnya.Find("Box001/Stvol").localScale =  new Vector3(1,1,1);
			tmpBashnya.Find("Box002/Cylinder001").gameObject.SetActive(true);
			tmpBashnya.Find("Box002/Stvol").gameObject.SetActive(false);
			tmpBashnya.Find("Box002/Stvol").localScale =  new Vector3(1,1,1);
		}
		if(index == 2){
			tmpBashnya.Find("Box001/Cylinder002").gameObject.SetActive(false);
			tmpBashnya.Find("Box001/Stvol").gameObject.SetActive(true);
			tmpBashnya.Find("Box001/Stvol").localScale =  new Vector3(1.2f,1.2f,1);
			tmpBashnya.Find("Box002/Cylinder001").gameObject.SetActive(false);
			tmpBashnya.Find("Box002/Stvol").gameObject.SetActive(true);
			tmpBashnya.Find("Box002/Stvol").localScale =  new Vector3(1.2f,1.2f,1);
		}
	}
	/// <summary>
	// Рассчет раунда
	/// </summary>
	private void CalculateRound(){
		// Fresh lists each round so Update only launches groups created for this round.
		listBomberGroup = new List<BomberGroup>();
		listShturmovikov = new List<ShturmovikClass>();
		// Every round starts with the Pushka selected and the camera on its mount.
		SetPushku();
		// Корабли.
		CreatShips(CalculateShips1());
		// Корабли Алюминевые
		CreatShips2(CalculateShips2());
        // Катера
        CreatShips3(CalculateShips3());
        // Бомберы
        CreatBombers(CalculateAir1());
		// Ships appear at once, while bombers and Shturmoviks are created inactive and launched
		// later by Update from their stored times.
		CreatShturms(CalculateAir2());
		// Авиа
		start = true;
		// Номер раунда
		Transform tmpText = canvas.Find("NumberRound");
		tmpText.gameObject.SetActive(true);
		if(lang == 0){
			tmpText.GetComponent<Text>().text = "Раунд " + (PlayerPrefs.GetInt("round")+1).ToString();
		}else{
			tmpText.GetComponent<Text>().text = "Round " + (PlayerPrefs.GetInt("round")+1).ToString();
		}
		// Plays the round banner; the text uses the same stored round + 1 as the panel.
		tmpText.GetComponent<Animation>().Play("RoundNumber");
	}
	/// <summary>
	/// Return count Ship.
	/// </summary>
	/// <returns></returns>
	private int CalculateShips1(){
		// Ship counts grow linearly with the stored round and are truncated: round index 10 gives
		// 5 + (int)3.5 = 8.
		return 5 + (int)(PlayerPrefs.GetInt("round") * 0.35);
	}
	private int CalculateShips2(){
		return 5 + (int)(PlayerPrefs.GetInt("round") * 0.4);
	}
	private int CalculateShips3(){
		return 3 + (int)(PlayerPrefs.GetInt("round") * 0.25);
	}
    /// <summary>
    /// Return count Air-01.
    /// </summary>
    /// <returns></returns>
    private int CalculateAir1(){
		// Grows slowly: a second bomber group appears only from round index 15, where 15 * 0.07 =
		// 1.05.
		return 1 + (int)(PlayerPrefs.GetInt("round") * 0.07);
	}
	/// <summary>
	/// Return count Air-02.
	/// </summary>
	/// <returns></returns>
	private int CalculateAir2(){
		return 2 + (int)(PlayerPrefs.GetInt("round") * 0.15);
	}
    /// <summary>
    /// Called from the panel's start button. It shows the combat HUD, choosing the joystick or the
    /// touch panel from the saved setting, then builds the round.
    /// </summary>
    public void NextRound() {
        canvas.Find("PanelNext").gameObject.SetActive(false);
        openNextRound = false;
        if (PlayerPrefs.GetInt("UseJoystick") == 1) {
            canvas.Find("SensitiveJoystick").gameObject.SetActive(true);
        } else {
            canvas.Find("SensitivePanel").gameObject.SetActive(true);
        }
        canvas.Find("Button").gameObject.SetActive(true);
        canvas.Find("Patrons").gameObject.SetActive(true);
        canvas.Find("ButtonZenitka").gameObject.SetActive(true);
        canvas.Find("ButtonPushka_contur").gameObject.SetActive(true);
        canvas.Find("ButtonRPG").gameObject.SetActive(true);
        canvas.Find("ButtonRacetnica").gameObject.SetActive(true);
        canvas.Find("lives").gameObject.SetActive(true);
        canvas.Find("RadarParent").gameObject.SetActive(true);
        CalculateRound();
        // Отслеживаем кол-во игр
        int IterationADS = PlayerPrefs.GetInt("IterationADS");
        if (IterationADS < 3) {
            PlayerPrefs.SetInt("IterationADS", IterationADS + 1);
            PlayerPrefs.Save();
        }
    }
	// Update is called once per frame
	void Update () {
		// Exactly one input mode runs per frame; both read the same CnControls axes but scale them
		// differently.
		if(useJoystick){
			ReloadTransformJoystick();
		}else{
			ReloadSensitivePanel();
		}
		ReloadFire();
		// Время игры
        if (!pause) dTime += Time.deltaTime;
		// Прицел ракетницы
		if(start && thisGun == 4){
			if(prefRacetnica.GetComponent<RacetnicaScript>().freeCauntBullet > 0){
				RaycastHit hit;
				Vector3 fwd = mainCameraTransform.TransformDirection (Vector3.forward);
                if (Physics.Raycast (mainCameraTransform.position, fwd, out hit, 1000)) {
					if(hit.transform.tag == "Ship" ||hit.transform.tag == "Ship2" || hit.transform.tag == "Ship3"){
                        isCel = hit.transform;
                        if (Vector3.Distance(isCel.position, transform.position) > 50) {
                            if (!prefRacetnica.GetComponent<RacetnicaScript>().UseCel(isCel)) {
                                racetnicaMushka.Find("OK").gameObject.SetActive(true);
                                racetnicaMushka.Find("NO").gameObject.SetActive(false);
                            } else {
                                racetnicaMushka.Find("OK").gameObject.SetActive(false);
                                racetnicaMushka.Find("NO").gameObject.SetActive(true);
                            }
                        }else{
                            racetnicaMushka.Find("OK").gameObject.SetActive(false);
                            racetnicaMushka.Find("NO").gameObject.SetActive(true);
                        }
                    }else{
						racetnicaMushka.Find("OK").gameObject.SetActive(false);
						racetnicaMushka.Find("NO").gameObject.SetActive(false);
					}
				}else{
					// A miss clears the markers and target only once, on the first frame after a
					// target was held.
					if(isCel != null){
						racetnicaMushka.Find("OK").gameObject.SetActive(false);
						racetnicaMushka.Find("NO").gameObject.SetActive(false);
						isCel = null;
					}
				}
			}else{
				racetnicaMushka.Find("OK").gameObject.SetActive(false);
				racetnicaMushka.Find("NO").gameObject.SetActive(true);
			}
		}
		// Запуск по времени
		if(tekTime != (int)Math.Round(dTime) && start){
			tekTime = (int)Math.Round(dTime);
			foreach(BomberGroup obj in listBomberGroup){
				if(obj != null && !obj.isActiv && obj.time <= dTime){
					obj.isActiv = true;
					obj.group.gameObject.SetActive(true);
				}
			}
			foreach(ShturmovikClass obj in listShturmovikov){
				if(obj != null && !obj.isActiv && obj.time <= dTime){
					obj.isActiv = true;
					obj.group.gameObject.SetActive(true);
				}
			}
		}
		// Конец игры
		if(goodEndGame && dTime > 2.0f){
			dTime = 0.0f;
			GameObject.Find("MyBody").transform.GetComponent<MyBodyScript>().GoodEndGame(roundMoney);
		}
		// Moves the label toward score by 50 per frame; an award of 200 takes four frames to show.
		if(deltaScore > 0){
			canvasScore +=50;
			deltaScore-=50;
			textScore.text = canvasScore.ToString();
		}
	}
	/// <summary>
	/// Joystick steering: speed is valueSensitive / 100, so a setting of 50 gives 0.5. Yaw turns
	/// the gun's global transform, and the radar copies it by putting the yaw quaternion's y and w
	/// into z and w, so the radar spins about its own z axis. Pitch stops only in the direction
	/// past a limit on the local quaternion x, so the player can always turn back.
	/// </summary>
	private void ReloadTransformJoystick(){
        float xAxis = CnControls.CnInputManager.GetAxis("Horizontal");
		float yAxis = CnControls.CnInputManager.GetAxis("Vertical");
		Vector3 move = new Vector3(xAxis, yAxis);
		float speed = valueSensitive/100.0f;
		if(move.sqrMagnitude > 0.001f && !pause){
			if(thisGun == 1){
				zenitkaGlobal.Rotate(Vector3.up * Time.deltaTime * xAxis * 30*speed);
				radar.transform.localRotation = new Quaternion(0,0,zenitkaGlobal.localRotation.y,zenitkaGlobal.localRotation.w);
				if(!(zenitkaBashnya.localRotation.x < -0.065 && yAxis < 0  || zenitkaBashnya.localRotation.x > 0.6  && yAxis > 0)){
					zenitkaBashnya.Rotate(Vector3.right * Time.deltaTime * yAxis * 15 * speed);
				}
			}
			if(thisGun == 2){
				pushkaGlobal.Rotate(Vector3.up * Time.deltaTime * xAxis * 30*speed);
				radar.transform.localRotation = new Quaternion(0,0,pushkaGlobal.localRotation.y,pushkaGlobal.localRotation.w);
				// This gun's pitch band is between about 0.63 and 0.75 in quaternion x, and its
				// rotation uses a negated factor, so up on the stick still raises it.
				if(!(pushkaBashnya.localRotation.x < 0.63 && yAxis < 0  || pushkaBashnya.localRotation.x > 0.75  && yAxis > 0)){
					pushkaBashnya.Rotate(Vector3.left * Time.deltaTime * yAxis * -15 * speed);
				}
			}
			if(thisGun == 3){
				rPGGlobal.Rotate(Vector3.up * Time.deltaTime * xAxis * 30*speed);
				radar.transform.localRotation = new Quaternion(0,0,rPGGlobal.localRotation.y,rPGGlobal.localRotation.w);
				if(!(rPGBashnya.localRotation.x > 0.18 && yAxis < 0  || rPGBashnya.localRotation.x < -0.46  && yAxis > 0)){
					rPGBashnya.Rotate(Vector3.left * Time.deltaTime * yAxis * 15 * speed);
				}
			}
			if(thisGun == 4){
				// The Racetnica turns slower (12 yaw, 10 pitch) than the other guns (30, 15) to
				// match its narrow 20-degree view.
				racetnicaGlobal.Rotate(Vector3.up * Time.deltaTime * xAxis * 12*speed);
				radar.transform.localRotation = new Quaternion(0,0,racetnicaGlobal.localRotation.y,racetnicaGlobal.localRotation.w);
				if(!(racetnicaBashnya.localRotation.x > 0.08 && yAxis < 0  || racetnicaBashnya.localRotation.x < -0.1  && yAxis > 0)){
					racetnicaBashnya.Rotate(Vector3.left * Time.deltaTime * yAxis * 10 * speed);
				}
			}
		}
	}
	/// <summary>
	/// Same steering as the joystick mode, but speed is valueSensitive / 800, eight times smaller:
	/// a setting of 50 gives 0.0625 instead of 0.5.
	/// </summary>
	private void ReloadSensitivePanel(){
        float xAxis = CnControls.CnInputManager.GetAxis("Horizontal");
        float yAxis = CnControls.CnInputManager.GetAxis("Vertical");
        Vector3 move = new Vector3(xAxis, yAxis);
		float speed = (float)valueSensitive/800;
		if(move.sqrMagnitude > 0.001f  && !pause){
			if(thisGun == 1){
				zenitkaGlobal.Rotate(Vector3.up * Time.deltaTime * xAxis * 30*speed);
				radar.transform.localRotation = new Quaternion(0,0,zenitkaGlobal.localRotation.y,zenitkaGlobal.localRotation.w);
				if(!(zenitkaBashnya.localRotation.x < -0.065 && yAxis < 0  || zenitkaBashnya.localRotation.x > 0.6  && yAxis > 0)){
					zenitkaBashnya.Rotate(Vector3.right * Time.deltaTime * yAxis * 15 * speed);
				}
			}
			if(thisGun == 2){
				pushkaGlobal.Rotate(Vector3.up * Time.deltaTime * xAxis * 30*speed);
				radar.transform.localRotation = new Quaternion(0,0,pushkaGlobal.localRotation.y,pushkaGlobal.localRotation.w);
				if(!(pushkaBashnya.localRotation.x < 0.63 && yAxis < 0  || pushkaBashnya.localRotation.x > 0.75  && yAxis > 0)){
					pushkaBashnya.Rotate(Vector3.left * Time.deltaTime * yAxis * -15 * speed);
				}
			}
			if(thisGun == 3){
				rPGGlobal.Rotate(Vector3.up * Time.deltaTime * xAxis * 30*speed);
				radar.transform.localRotation = new Quaternion(0,0,rPGGlobal.localRotation.y,rPGGlobal.localRotation.w);
				if(!(rPGBashnya.localRotation.x > 0.18 && yAxis < 0  || rPGBashnya.localRotation.x < -0.46  && yAxis > 0)){
					rPGBashnya.Rotate(Vector3.left * Time.deltaTime * yAxis * 15 * speed);
				}
			}
			if(thisGun == 4){
				racetnicaGlobal.Rotate(Vector3.up * Time.deltaTime * xAxis * 12*speed);
				radar.transform.localRotation = new Quaternion(0,0,racetnicaGlobal.localRotation.y,racetnicaGlobal.localRotation.w);
				if(!(racetnicaBashnya.localRotation.x > 0.08 && yAxis < 0  || racetnicaBashnya.localRotation.x < -0.1  && yAxis > 0)){
					racetnicaBashnya.Rotate(Vector3.left * Time.deltaTime * yAxis * 10 * speed);
				}
			}
		}
	}
	/// <summary>
	/// For guns 1 to 3 the weapon script flag is set once when the button goes down and all three
	/// are cleared once on release. For gun 4 each held frame retries SetCel on isCel with the same
	/// distance and UseCel checks as the sight, and fire stays false.
	/// </summary>
	private void ReloadFire(){
        if (CnControls.CnInputManager.GetButton("Fire") && !pause) {
            if (thisGun == 4) {
                if (isCel != null && Vector3.Distance(isCel.position, transform.position) > 50 && !prefRacetnica.GetComponent<RacetnicaScript>().UseCel(isCel))
                    prefRacetnica.GetComponent<RacetnicaScript>().SetCel(isCel);
            } else {
				if(!fire){
                     fire = true;
                     if (thisGun == 1) {
                         gameObject.GetComponent<ZenikaScript>().fire = true;
                     }
                     if (thisGun == 2) {
                         gameObject.GetComponent<PushkaScript>().fire = true;
                     }
                     if (thisGun == 3) {
                         gameObject.GetComponent<RPGScript>().fire = true;
                     }
                }
            }
        } else {
            if (fire) {
                fire = false;
                gameObject.GetComponent<ZenikaScript>().fire = false;
                gameObject.GetComponent<PushkaScript>().fire = false;
                gameObject.GetComponent<RPGScript>().fire = false;
            }
        }
	}
	/// <summary>
	/// Switching guns keeps the aim: the yaw of whichever other gun is active is copied to this one
	/// (the last active one checked wins), then the camera is moved onto this gun's mount and its
	/// sight and button sprite are set. Re-selecting the current gun returns at once.
	/// </summary>
	public void SetZenitku(){
		if(thisGun == 1){
			return;
		}
		buttonPushka_contur.GetComponent<Image>().enabled = false;
		Quaternion tmpRotate = new Quaternion();
		if(pushkaGlobal.gameObject.activeSelf){
			tmpRotate = pushkaGlobal.rotation;
		}
		if(rPGGlobal.gameObject.activeSelf){
			tmpRotate = rPGGlobal.rotation;
		}
		if(racetnicaGlobal.gameObject.activeSelf){
			tmpRotate = racetnicaGlobal.rotation;
		}
		pushkaGlobal.gameObject.SetActive(false);
		rPGGlobal.gameObject.SetActive(false);
		racetnicaGlobal.gameObject.SetActive(false);
		zenitkaGlobal.gameObject.SetActive(true);
		zenitkaGlobal.rotation = tmpRotate;
		// The camera is parented to the gun's camera point, so it follows the gun's rotation from
		// here on.
		mainCameraTransform.SetParent(zenitkaPointCamera);
		mainCameraTransform.localPosition = Vector3.zero;
		mainCameraTransform.localRotation = new Quaternion(0,0,0,0);
		mainCameraTransform.GetComponent<Camera>().fieldOfView = 45;
		mainCameraTransform.GetComponent<Camera>().farClipPlane = 800;
		pushkaMushka.gameObject.SetActive(false);
		rPGMushka.gameObject.SetActive(false);
		racetnicaMushka.gameObject.SetActive(false);
		zenitkaMushka.gameObject.SetActive(true);
		canvas.Find("ButtonZenitka").GetComponent<Image>().sprite = spriteZenitkaA;
		canvas.Find("ButtonPushka_contur/ButtonPushka").GetComponent<Image>().sprite = spritePushka;
		canvas.Find("ButtonRPG").GetComponent<Image>().sprite = spriteRPG;
		canvas.Find("ButtonRacetnica").GetComponent<Image>().sprite = spriteRaketnica;
		thisGun = 1;
	}
	public void SetPushku(){
		if(thisGun == 2){
			return;
		}
		// Only the Pushka shows the outline image around its button; the other selectors hide it.
		buttonPushka_contur.GetComponent<Image>().enabled = true;
		Quaternion tmpRotate = new Quaternion();
		if(zenitkaGlobal.gameObject.activeSelf){
			tmpRotate = zenitkaGlobal.rotation;
		}
		if(rPGGlobal.gameObject.activeSelf){
			tmpRotate = rPGGlobal.rotation;
		}
		if(racetnicaGlobal.gameObject.activeSelf){
			tmpRotate = racetnicaGlobal.rotation;
		}
		zenitkaGlobal.gameObject.SetActive(false);
		rPGGlobal.gameObject.SetActive(false);
		racetnicaGlobal.gameObject.SetActive(false);
		pushkaGlobal.gameObject.SetActive(true);
		pushkaGlobal.rotation = tmpRotate;
		mainCameraTransform.SetParent(pushkaPointCamera);
		mainCameraTransform.localPosition = Vector3.zero;
		mainCameraTransform.localRotation = new Quaternion(0,0,0,0);
		mainCameraTransform.GetComponent<Camera>().fieldOfView = 45;
		mainCameraTransform.GetComponent<Camera>().farClipPlane = 800;
		zenitkaMushka.gameObject.SetActive(false);
		racetnicaMushka.gameObject.SetActive(false);
		pushkaMushka.gameObject.SetActive(true);
		rPGMushka.gameObject.SetActive(false);
		canvas.Find("ButtonZenitka").GetComponent<Image>().sprite = spriteZenitka;
		canvas.Find("ButtonPushka_contur/ButtonPushka").GetComponent<Image>().sprite = spritePushkaA;
		canvas.Find("ButtonRPG").GetComponent<Image>().sprite = spriteRPG;
		canvas.Find("ButtonRacetnica").GetComponent<Image>().sprite = spriteRaketnica;
		thisGun = 2;
	}
	public void SetRPG(){
		if(thisGun == 3){
			return;
		}
		buttonPushka_contur.GetComponent<Image>().enabled = false;
		Quaternion tmpRotate = new Quaternion();
		if(zenitkaGlobal.gameObject.activeSelf){
			tmpRotate = zenitkaGlobal.rotation;
		}
		if(pushkaGlobal.gameObject.activeSelf){
			tmpRotate = pushkaGlobal.rotation;
		}

		if(racetnicaGlobal.gameObject.activeSelf){
			tmpRotate = racetnicaGlobal.rotation;
		}
		zenitkaGlobal.gameObject.SetActive(false);
		pushkaGlobal.gameObject.SetActive(false);
		racetnicaGlobal.gameObject.SetActive(false);
		rPGGlobal.gameObject.SetActive(true);
		rPGGlobal.rotation = tmpRotate;
		mainCameraTransform.SetParent(rPGPointCamera);
		mainCameraTransform.localPosition = Vector3.zero;
		mainCameraTransform.localRotation = new Quaternion(0,0,0,0);
		mainCameraTransform.GetComponent<Camera>().fieldOfView = 45;
		mainCameraTransform.GetComponent<Camera>().farClipPlane = 800;
		zenitkaMushka.gameObject.SetActive(false);
		pushkaMushka.gameObject.SetActive(false);
		racetnicaMushka.gameObject.SetActive(false);
		rPGMushka.gameObject.SetActive(true);
		canvas.Find("ButtonZenitka").GetComponent<Image>().sprite = spriteZenitka;
		canvas.Find("ButtonPushka_contur/ButtonPushka").GetComponent<Image>().sprite = spritePushka;
		canvas.Find("ButtonRPG").GetComponent<Image>().sprite = spriteRPGA;
		canvas.Find("ButtonRacetnica").GetComponent<Image>().sprite = spriteRaketnica;
		thisGun = 3;
	}
	public void SetRacetnica(){
		if(thisGun == 4){
			return;
		}
		buttonPushka_contur.GetComponent<Image>().enabled = false;
		Quaternion tmpRotate = new Quaternion();
		if(zenitkaGlobal.gameObject.activeSelf){
			tmpRotate = zenitkaGlobal.rotation;
		}
		if(pushkaGlobal.gameObject.activeSelf){
			tmpRotate = pushkaGlobal.rotation;
		}
		if(rPGGlobal.gameObject.activeSelf){
			tmpRotate = rPGGlobal.rotation;
		}
		zenitkaGlobal.gameObject.SetActive(false);
		pushkaGlobal.gameObject.SetActive(false);
		rPGGlobal.gameObject.SetActive(false);
		racetnicaGlobal.gameObject.SetActive(true);
		racetnicaGlobal.rotation = tmpRotate;
		// The Racetnica mounts the camera on its turret itself, with a narrow 20-degree view and a
		// 1000-unit far plane, which matches the 1000-unit sight ray in Update.
		mainCameraTransform.SetParent(racetnicaBashnya);
		mainCameraTransform.localPosition = Vector3.zero;
		mainCameraTransform.localRotation = new Quaternion(0,0,0,0);
		mainCameraTransform.GetComponent<Camera>().fieldOfView = 20;
		mainCameraTransform.GetComponent<Camera>().farClipPlane = 1000;
		zenitkaMushka.gameObject.SetActive(false);
		pushkaMushka.gameObject.SetActive(false);
		rPGMushka.gameObject.SetActive(false);
		racetnicaMushka.gameObject.SetActive(true);
		canvas.Find("ButtonZenitka").GetComponent<Image>().sprite = spriteZenitka;
		canvas.Find("ButtonPushka_contur/ButtonPushka").GetComponent<Image>().sprite = spritePushka;
		canvas.Find("ButtonRPG").GetComponent<Image>().sprite = spriteRPG;
		canvas.Find("ButtonRacetnica").GetComponent<Image>().sprite = spriteRaketnicaA;
		thisGun = 4;
	}
	/// <summary>
	/// Add point.
	/// </summary>
	/// <param name="point">Point.</param>
	public void AddPoint(int point){
		score += point;
		deltaScore += point;
		textPopal.GetComponent<Animation>().Play("Popal");
		valuePopal.text = "+"+point.ToString();
	}
	/// <summary>
	/// Removes the patrons zenitka.
	/// </summary>
	/// <param name="count">Count.</param>
	public void RemovePatronsZenitka(int count){
		countPatronsZenitka -= count;
		canvas.Find("Patrons/ZenitkaGroup/Value").GetComponent<Text>().text = countPatronsZenitka.ToString();
		if(countPatronsZenitka == 0){
			canvas.Find("Patrons/ZenitkaGroup/Value").GetComponent<Text>().color = Color.red;
			gameObject.GetComponent<ZenikaScript>().SetEndBullet();
		}
	}
	/// <summary>
	/// Removes the patrons pushka.
	/// </summary>
	/// <param name="count">Count.</param>
	public void RemovePatronsPushka(int count){
		countPatronsPushka -= count;
		canvas.Find("Patrons/PushkaGroup/Value").GetComponent<Text>().text = countPatronsPushka.ToString();
		if(countPatronsPushka == 0){
			canvas.Find("Patrons/PushkaGroup/Value").GetComponent<Text>().color = Color.red;
			gameObject.GetComponent<PushkaScript>().SetEndBullet();
		}
	}
	/// <summary>
	/// Removes the patrons PG.
	/// </summary>
	/// <param name="count">Count.</param>
	public void RemovePatronsRPG(int count){
		countPatronsRPG -= count;
		canvas.Find("Patrons/RPGGroup/Value").GetComponent<Text>().text = countPatronsRPG.ToString();
		if(countPatronsRPG == 0){
			canvas.Find("Patrons/RPGGroup/Value").GetComponent<Text>().color = Color.red;
			gameObject.GetComponent<RPGScript>().SetEndBullet();
		}
	}

	/// <summary>
	/// Creat ships.
	/// </summary>
	/// <param name="countShip1">Count.</param>
	private void CreatShips(float countShip1){
		for(int i=1;i<=countShip1;i++){
			Vector3 pozition = Vector3.zero;
			int cout = 0;
			while(cout <= 100){
				if(countShip1 <= 12){
					Vector2 vec = UnityEngine.Random.insideUnitCircle * 1300;
					pozition = new Vector3(vec.x, 0,vec.y);
					if(Vector3.Distance(pozition,gameObject.transform.position) >= 600){
						break;	
					}
				}else{
					Vector2 vec = UnityEngine.Random.insideUnitCircle * 1500;
					pozition = new Vector3(vec.x, 0,vec.y);
					if(Vector3.Distance(pozition,gameObject.transform.position) >= 700){
						break;	
					}
				}
				cout++;
			}
			Transform instObj = Instantiate(listShips[0],GroupShip);
			instObj.GetComponent<ShipScript>().groupRadar = groupRadar;
			instObj.position = pozition;
			// Lerp clamps t to 1, so the ship first faces this object exactly.
			Quaternion targetRotation = Quaternion.LookRotation(gameObject.transform.position - instObj.position);
			instObj.rotation = Quaternion.Lerp(instObj.rotation,targetRotation,20);
			float distance = Vector3.Distance(instObj.position,gameObject.transform.position);
			// Heading offset from distance: angle = atan(distance / 250) in degrees and the ship
			// turns 90 - angle to a random side. At 1000 units atan(4) is about 76 degrees, so it
			// sails about 14 degrees off the direct line; farther ships head more directly in.
			float angle = (float)Math.Atan(distance/250.0f);
			angle = angle*180/Mathf.PI;
			float pover = 0;
			if(UnityEngine.Random.Range(0,2) == 0){
				pover = 90 - angle;
			}else{
				pover = - (90 - angle);
			}
			// Keeps only the yaw parts of the rotation before adding the offset, so the hull stays
			// level.
			instObj.rotation = new Quaternion(0,instObj.rotation.y,0,instObj.rotation.w);
			instObj.Rotate(new Vector3(0, pover,0));
		}
	}
	/// <summary>
	/// Creat ships.
	/// </summary>
	/// <param name="countShip1">Count.</param>
	private void CreatShips2(float countShip1){
		for(int i=1;i<=countShip1;i++){
			Vector3 pozition = Vector3.zero;
			int cout = 0;
			while(cout <= 100){
				if(countShip1 <= 15){
					Vector2 vec = UnityEngine.Random.insideUnitCircle * 1300;
					pozition = new Vector3(vec.x, 0,vec.y);
					if(Vector3.Distance(pozition,gameObject.transform.position) >= 600){
						break;	
					}
				}else{
					Vector2 vec = UnityEngine.Random.insideUnitCircle * 1500;
					pozition = new Vector3(vec.x, 0,vec.y);
					if(Vector3.Distance(pozition,gameObject.transform.position) >= 700){
						break;	
					}
				}
				cout++;
			}
			Transform instObj = Instantiate(listShips[1],GroupShip);
			instObj.GetComponent<ShipScript>().groupRadar = groupRadar;
			instObj.position = new Vector3(pozition.x,pozition.y+1.0f,pozition.z);
			Quaternion targetRotation = Quaternion.LookRotation(gameObject.transform.position - instObj.position);
			instObj.rotation = Quaternion.Lerp(instObj.rotation,targetRotation,20);
			float distance = Vector3.Distance(instObj.position,gameObject.transform.position);
			float angle = (float)Math.Atan(distance/200.0f);
			angle = angle*180/Mathf.PI;
			float pover = 0;
			if(UnityEngine.Random.Range(0,2) == 0){
				pover = 90 - angle;
			}else{
				pover = - (90 - angle);
			}
			instObj.rotation = new Quaternion(0,instObj.rotation.y,0,instObj.rotation.w);
			instObj.Rotate(new Vector3(0, pover,0));
		}
	}
	/// <summary>
	/// Creat ships.
	/// </summary>
	/// <param name="countShip">Count.</param>
	private void CreatShips3(float countShip){
		for(int i=1;i<=countShip;i++){
			Vector3 pozition = Vector3.zero;
			int cout = 0;
			while(cout <= 100){
				if(countShip <= 10){
					Vector2 vec = UnityEngine.Random.insideUnitCircle * 3000;
					pozition = new Vector3(vec.x, 0,vec.y);
					if(Vector3.Distance(pozition,gameObject.transform.position) >= 600){
						break;	
					}
				}else{
					Vector2 vec = UnityEngine.Random.insideUnitCircle * 4000;
					pozition = new Vector3(vec.x, 0,vec.y);
					if(Vector3.Distance(pozition,gameObject.transform.position) >= 800){
						break;	
					}
				}
				cout++;
			}
			Transform instObj = Instantiate(listShips[2],GroupShip);
			instObj.GetComponent<Ship3Script>().groupRadar = groupRadar;
			instObj.position = pozition;
			Quaternion targetRotation = Quaternion.LookRotation(gameObject.transform.position - instObj.position);
			instObj.rotation = Quaternion.Lerp(instObj.rotation,targetRotation,20);
			float distance = Vector3.Distance(instObj.position,gameObject.transform.position);
			float angle = (float)Math.Atan(distance/300.0f);
			angle = angle*180/Mathf.PI;
			float pover = 0;
			if(UnityEngine.Random.Range(0,2) == 0){
				pover = 90 - angle;
			}else{
				pover = - (90 - angle);
			}
			instObj.rotation = new Quaternion(0,instObj.rotation.y,0,instObj.rotation.w);
			instObj.Rotate(new Vector3(0, pover,0));
		}
	}
    // Create bombers

    private void CreatBombers(float countBomber) {
        float deltaTime = 0;
        if (countBomber <= 2) {
            deltaTime = 120 / (countBomber + 1);
        } else {
            deltaTime = 200 / (countBomber + 1);

        }
        float timeAktiv = 0;
        for (int i = 1; i <= countBomber; i++) {
            Vector3 pozition = Vector3.zero;
            int cout = 0;
            while (cout <= 100) {
                Vector2 vec = UnityEngine.Random.insideUnitCircle * 1000;
                pozition = new Vector3(vec.x, 150, vec.y);
                if (countBomber <= 2) {
                    if (Vector3.Distance(pozition, gameObject.transform.position) >= 600) {
                        break;
                    }
                } else {
                    if (Vector3.Distance(pozition, gameObject.transform.position) >= 700) {
                        break;
                    }
                }
                cout++;
            }
            Transform instObj = Instantiate(GroupBomber);
            for(int j = 0; j< instObj.childCount; j++){
                // Every child of the group must carry BomberScript, since each one gets the radar
                // group.
                instObj.GetChild(j).GetComponent<BomberScript>().groupRadar = groupRadar;
            }
            instObj.position = pozition;
            // The target keeps the group's own height of 150, so the facing stays horizontal.
            Quaternion targetRotation = Quaternion.LookRotation(new Vector3(gameObject.transform.position.x, instObj.position.y, gameObject.transform.position.z) - instObj.position);
            instObj.rotation = Quaternion.Lerp(instObj.rotation, targetRotation, 20);
            // Created inactive; Update turns it on when dTime reaches its time.
            instObj.gameObject.SetActive(false);
            // Creat Class.
            BomberGroup tmpObj = new BomberGroup();
            tmpObj.group = instObj;
            tmpObj.isActiv = false;
            tmpObj.time = timeAktiv;
            listBomberGroup.Add(tmpObj);
            timeAktiv += deltaTime;
        }
    }
    /// <summary>
    /// Shturmoviks spawn at height 120 at least 600 units away. The time is increased before it is
    /// stored, so no launch happens at 0: two planes give 300 / 3 = 100 and launch at 100 and 200
    /// seconds.
    /// </summary>
    private void CreatShturms(float countBomber) {
        float deltaTime = 300 / (countBomber + 1);
        float timeAktiv = 0;
        for (int i = 1; i <= countBomber; i++) {
            Vector3 pozition = Vector3.zero;
            int cout = 0;
            while (cout <= 100) {
                Vector2 vec = UnityEngine.Random.insideUnitCircle * 1000;
                pozition = new Vector3(vec.x, 120, vec.y);
                if (Vector3.Distance(pozition, gameObject.transform.position) >= 600) {
                    break;
                }
                cout++;
            }
            Transform instObj = Instantiate(prefShturmovik);
            instObj.GetComponent<ShturmovikScript>().groupRadar = groupRadar;
            instObj.position = pozition;
            Quaternion targetRotation = Quaternion.LookRotation(new Vector3(gameObject.transform.position.x, instObj.position.y, gameObject.transform.position.z) - instObj.position);
            instObj.rotation = Quaternion.Lerp(instObj.rotation, targetRotation, 20);
            instObj.gameObject.SetActive(false);
            // Creat Class.
            timeAktiv += deltaTime;
            ShturmovikClass tmpObj = new ShturmovikClass();
            tmpObj.group = instObj;
            tmpObj.isActiv = false;
            tmpObj.time = timeAktiv;
            listShturmovikov.Add(tmpObj);
        }
    }
    /// <summary>
    /// Same launch record as BomberGroup, used for the Shturmovik list.
    /// </summary>
    private class ShturmovikClass {
        public Transform group;
        public float time;
        public bool isActiv;
    }

    /// <summary>
    /// Clamps health at 0; once it is 0 the outer check ignores further hits, so BadEndGame is
    /// called a single time and start is cleared.
    /// </summary>
    public void RemovLives(int caunt){
		if(lives > 0){
			lives -= caunt;
			if(lives < 0){
				lives = 0;
			}
			SetCanvasLives();
			if(vibroPopadanie){
				Handheld.Vibrate();
			}
			// Конец игры
			if(lives == 0){
				start = false;
				GameObject.Find("MyBody").transform.GetComponent<MyBodyScript>().BadEndGame();
			}
		}
	}
	/// <summary>
	/// Restores full health and the combat HUD and sets start again, then refreshes the kit count
	/// from PlayerPrefs.
	/// </summary>
	public void FullLives(){
		lives = 100;
		start = true;
		SetCanvasLives();
		if(PlayerPrefs.GetInt("UseJoystick") == 1){
			canvas.Find("SensitiveJoystick").gameObject.SetActive(true);
		}else{
			canvas.Find("SensitivePanel").gameObject.SetActive(true);
		}
		canvas.Find("Button").gameObject.SetActive(true);
		canvas.Find("Patrons").gameObject.SetActive(true);
		canvas.Find("ButtonZenitka").gameObject.SetActive(true);
		canvas.Find("ButtonPushka_contur").gameObject.SetActive(true);
		canvas.Find("ButtonRPG").gameObject.SetActive(true);
		canvas.Find("ButtonRacetnica").gameObject.SetActive(true);
		canvas.Find("lives").gameObject.SetActive(true);
		canvas.Find("RadarParent").gameObject.SetActive(true);
		canvas.Find("ValueKit").GetComponent<Text>().text = PlayerPrefs.GetInt("kit").ToString();
	}
	private void SetCanvasLives(){
		Transform lives1 = canvas.Find("lives");
		lives1.GetComponent<Slider>().value = lives;
		lives1.Find("Text").GetComponent<Text>().text = lives.ToString()+"%";
	}
	/// <summary>
	/// Called when an enemy dies, passing that enemy so it is skipped even if its lives are not yet
	/// 0. Tags are checked in order and the first live enemy found stops the search;
	/// FindGameObjectsWithTag returns only active objects. When none is found the round is marked
	/// won and dTime is reset for the two-second delay in Update.
	/// </summary>
	public void CheckOutEnemies(GameObject thisObj){
		bool checkBool = false;
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("Ship")){
			if(obj != null && obj != thisObj && obj.GetComponent<ShipScript>().lives > 0){
				checkBool = true;
				break;
			}
		}
		if(!checkBool){
			foreach(GameObject obj in GameObject.FindGameObjectsWithTag("Ship2")){
				if(obj != null && obj != thisObj && obj.GetComponent<ShipScript>().lives > 0){
					checkBool = true;
					break;
				}
			}
		}
		if(!checkBool){
			foreach(GameObject obj in GameObject.FindGameObjectsWithTag("Ship3")){
				if(obj != null && obj != thisObj && obj.GetComponent<Ship3Script>().lives > 0){
					checkBool = true;
					break;
				}
			}
		}
		if(!checkBool){
			foreach(GameObject obj in GameObject.FindGameObjectsWithTag("bomber")){
				if(obj != null && obj != thisObj && obj.GetComponent<BomberScript>().lives > 0){
					checkBool = true;
					break;
				}
			}
		}
		if(!checkBool){
			foreach(GameObject obj in GameObject.FindGameObjectsWithTag("btr")){
				if(obj != null && obj != thisObj && obj.GetComponent<BTRScript>().lives > 0){
					checkBool = true;
					break;
				}
			}
		}
        if (!checkBool) {
            foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Shturmovik")) {
                if (obj != null && obj != thisObj && obj.GetComponent<ShturmovikScript>().lives > 0) {
                    checkBool = true;
                    break;
                }
            }
        }
        if(!checkBool){
			start = false;
			goodEndGame = true;
			dTime = 0.0f;
		}
	}
	/// <summary>
	/// Between rounds the next-round panel takes the settings panel's state before the toggle, so
	/// opening settings hides that panel and closing them shows it again.
	/// </summary>
	public void OpenCloseSettings(){
		if(openNextRound){
			canvas.Find("PanelNext").gameObject.SetActive(canvas.Find("GroupSettings").gameObject.activeSelf);
		}
		canvas.Find("GroupSettings").gameObject.SetActive(!canvas.Find("GroupSettings").gameObject.activeSelf);
	}
	public void OpenCloseRadar(Transform radar){
		// Any x scale other than exactly 1 counts as enlarged and is reset to 1.
		if(radar.transform.localScale.x == 1.0f){
			radar.transform.localScale = new Vector3(2,2,1);
		}else{
			radar.transform.localScale = new Vector3(1,1,1);
		}
	}
	public void OpenCloseShop(){
		// Loads build index 2 without waiting and shows the loading panel while it runs.
		SceneManager.LoadSceneAsync(2);
		panelLoad.SetActive(true);
		panelLoad.GetComponent<Animation>().Play("LoadScene");
	}
	/// <summary>
	/// Slider handler: stores the volume, saves at once and picks the mute icon for 0.
	/// </summary>
	public void SetSound(Transform slider){
		valueSound = (int)slider.GetComponent<Slider>().value;
		PlayerPrefs.SetInt("Sound",valueSound);
		PlayerPrefs.Save();
		if(valueSound == 0){
			canvas.Find("GroupSettings/ImageSound").GetComponent<Image>().sprite = OffSound;
		}else{
			canvas.Find("GroupSettings/ImageSound").GetComponent<Image>().sprite = OnSound;
		}
	}
	/// <summary>
	/// Stored as an integer; Update's steering reads valueSensitive every frame, so the change
	/// takes effect at once.
	/// </summary>
	public void SetSensitive(Transform slider){
		valueSensitive = (int)slider.GetComponent<Slider>().value;
		PlayerPrefs.SetInt("Sensitive",valueSensitive);
		PlayerPrefs.Save();
	}
	public void SetToglePopadanie(Transform togle){
		vibroPopadanie = togle.GetComponent<Toggle>().isOn;
		if(vibroPopadanie){
			PlayerPrefs.SetInt("VibroPopadanie",1);
		}else{
			PlayerPrefs.SetInt("VibroPopadanie",0);
		}
		PlayerPrefs.Save();
	}
	private void SetCanvasValueToglePopadanie(int value){
		if(value == 0){
			canvas.Find("GroupSettings/TogglePopadanie").GetComponent<Toggle>().isOn = false;
		}else{
			canvas.Find("GroupSettings/TogglePopadanie").GetComponent<Toggle>().isOn = true;
		}
	}
	/// <summary>
	/// Besides saving, the value is pushed to PushkaScript, the only weapon script given this flag
	/// here.
	/// </summary>
	public void SetTogleFire(Transform togle){
		vibroFire = togle.GetComponent<Toggle>().isOn;
		if(vibroFire){
			PlayerPrefs.SetInt("VibroFire",1);
		}else{
			PlayerPrefs.SetInt("VibroFire",0);
		}
		PlayerPrefs.Save();
		gameObject.GetComponent<PushkaScript>().vibroFire = vibroFire;
	}
	private void SetCanvasValueTogleFire(int value){
		if(value == 0){
			canvas.Find("GroupSettings/ToggleFire").GetComponent<Toggle>().isOn = false;
		}else{
			canvas.Find("GroupSettings/ToggleFire").GetComponent<Toggle>().isOn = true;
		}
	}
	/// <summary>
	/// Switches the visible control panel at once, matching the mode Update reads from useJoystick.
	/// </summary>
	public void SetTogleUseJoystick(Transform togle){
		useJoystick = togle.GetComponent<Toggle>().isOn;
		if(useJoystick){
			PlayerPrefs.SetInt("UseJoystick",1);
			canvas.Find("SensitivePanel").gameObject.SetActive(false);
			canvas.Find("SensitiveJoystick").gameObject.SetActive(true);
		}else{
			PlayerPrefs.SetInt("UseJoystick",0);
			canvas.Find("SensitivePanel").gameObject.SetActive(true);
			canvas.Find("SensitiveJoystick").gameObject.SetActive(false);
		}
		PlayerPrefs.Save();
	}
	private void SetCanvasValueTogleUseJoystick(int value){
		if(value == 0){
			canvas.Find("GroupSettings/ToggleUseJoystick").GetComponent<Toggle>().isOn = false;
		}else{
			canvas.Find("GroupSettings/ToggleUseJoystick").GetComponent<Toggle>().isOn = true;
		}
	}
	private void SetCanvasValueSound(int value){
		canvas.Find("GroupSettings/SliderSound").GetComponent<Slider>().value = value;
		if(value == 0){
			canvas.Find("GroupSettings/ImageSound").GetComponent<Image>().sprite = OffSound;
		}else{
			canvas.Find("GroupSettings/ImageSound").GetComponent<Image>().sprite = OnSound;
		}
	}
	private void SetCanvasValueSensitive(int value){
		canvas.Find("GroupSettings/SliderSensitiv").GetComponent<Slider>().value = value;
	}
	public void ExitGame(){
		Application.Quit();
	}
	public void ExitMainMenu(){
		SceneManager.LoadSceneAsync(0);
		panelLoad.SetActive(true);
		panelLoad.GetComponent<Animation>().Play("LoadScene");
	}
	/// <summary>
	/// Between rounds the menu swaps with the next-round panel and its reload button reads back;
	/// during play it reads again. Opening the menu sets speed 0 and pauses this script and
	/// ZenikaScript; closing sets speed 1 and clears the double-speed state and its outline.
	/// </summary>
	public void OpenCloseMenu(){
		if(openNextRound){
			canvas.Find("PanelNext").gameObject.SetActive(canvas.Find("Menu").gameObject.activeSelf);
			if(lang == 0){
				canvas.Find("Menu/Reload/Text").GetComponent<Text>().text = "Назад";
			}else{
				canvas.Find("Menu/Reload/Text").GetComponent<Text>().text = "back";
			}
		}else{
			if(lang == 0){
				canvas.Find("Menu/Reload/Text").GetComponent<Text>().text = "Переиграть";
			}else{
				canvas.Find("Menu/Reload/Text").GetComponent<Text>().text = "Again";
			}
		}
		canvas.Find("Menu").gameObject.SetActive(!canvas.Find("Menu").gameObject.activeSelf);
		if(canvas.Find("Menu").gameObject.activeSelf){
			SetSpeed(0);
			gameObject.GetComponent<ZenikaScript>().pause = true;
            pause = true;
        }else{
            SetSpeed(1);
            gameObject.GetComponent<ZenikaScript>().pause = false;
            pause = false;
            DoablSpeed = false;
			canvas.Find("DoublSpeed").GetComponent<Outline>().enabled = false;
		}
	}
	/// <summary>
	/// Between rounds this only closes the menu, matching the back label; otherwise it reloads
	/// build index 1 asynchronously.
	/// </summary>
	public void ReloadGame(){
		if(openNextRound){
			OpenCloseMenu();
		}else{
			SceneManager.LoadSceneAsync(1);
			panelLoad.SetActive(true);
			panelLoad.GetComponent<Animation>().Play("LoadScene");
		}
	}
	public void SendError(string textMasage){
		// Each call creates a new panel under the canvas and plays its animation.
		Transform tmpPanel = Instantiate(prefPanelError, canvas);
		tmpPanel.Find("Text").GetComponent<Text>().text = textMasage;
		tmpPanel.GetComponent<Animation>().Play("PanelError");
	}
	/// <summary>
	/// Ignored while paused so it cannot undo the speed 0 set by the menu.
	/// </summary>
	public void SetDoablSpeed(){
        if (pause) {
            return;
        }
        int speed;
		if(DoablSpeed){
			DoablSpeed = false;
			speed = 1;
            canvas.Find("DoublSpeed").GetComponent<Outline>().enabled = false;
        }else{
			DoablSpeed = true;
			speed = 2;
            canvas.Find("DoublSpeed").GetComponent<Outline>().enabled = true;
        }
		SetSpeed(speed);
	}
	/// <summary>
	/// Pushes the speed factor to the two turret scripts and to every active object with the listed
	/// tags; objects spawned or activated later keep their own value.
	/// </summary>
	private void SetSpeed(int speed){
		prefAutoZenitka.GetComponent<AutoZenitkaScript>().DoablSpeed = speed;
		prefRacetnica.GetComponent<RacetnicaScript>().DoablSpeed = speed;
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("raceta")){
			obj.GetComponent<RacetnicaBulletScript>().DoablSpeed = speed;
		}
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("Ship")){
			obj.GetComponent<ShipScript>().DoablSpeed = speed;
		}
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("Ship2")){
			obj.GetComponent<ShipScript>().DoablSpeed = speed;
		}
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("Ship3")){
			obj.GetComponent<Ship3Script>().DoablSpeed = speed;
		}
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("btr")){
			obj.GetComponent<BTRScript>().DoablSpeed = speed;
		}
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("bomber")){
			obj.GetComponent<BomberScript>().DoablSpeed = speed;
		}
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Shturmovik")) {
            obj.GetComponent<ShturmovikScript>().DoablSpeed = speed;
        }
    }
    public void OpenURLGoogle() {
        // Hides the prompt panel before opening the store page in the system browser.
        panelURLGoogle.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=ru.welranor.DefenderOfTheIsland");
    }
    /// <summary>
    /// Money for display is the saved money minus the saved delta_money; both are 0 when unset.
    /// </summary>
    private int GetMoney() {
        int mon = PlayerPrefs.GetInt("money");
        mon -= PlayerPrefs.GetInt("delta_money");
        return mon;
    }
}
