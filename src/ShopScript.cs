/*
 * Runs the shop scene. On start it applies the saved language, fills every upgrade board from
 * PlayerPrefs and subscribes to in-app purchase callbacks, while Update moves the camera rig from
 * the on-screen joystick. Each upgrade takes two steps: a public ...BuyUp method opens a
 * confirmation window and records a code in indexBy, then UpAnswer calls the matching ...Buy
 * method. That method checks the coin balance against a hard-coded price, advances the level key
 * in PlayerPrefs and calls the matching Reload method to redraw the board and turret model. Coins
 * are read and written only through GetMoney and SetMoney, which keep the stored value offset by a
 * random delta saved beside it, and a player short of coins is sent to the add-money panel, where
 * coin packs are bought through PurchaseManager.
 */
using CnControls;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;


public class ShopScript : MonoBehaviour {

	/// <summary>
	/// Set to true after the first consumable purchase callback in this component's lifetime. While
	/// it is set, later callbacks skip the coin credit and OpenAddMoney keeps ButtonBuy disabled.
	/// It is not persisted, so each new instance starts with it false.
	/// </summary>
	private bool buy_5000;
	public Transform canvas;

	public Transform prefPanelError;
	public GameObject panelLoad;
	public GameObject windAnswer;
	public Text textAnswer;
	/// <summary>
	/// Code of the upgrade waiting for confirmation: 1 Zenitka, 2 Pushka, 3 Raketnica, 4
	/// AutoZenitka, 5 mine, 6 kit, and 0 for none. It is written by answerUp, then read and reset
	/// by UpAnswer.
	/// </summary>
	int indexBy;

	public Text valueMoney;

	/// <summary>
	/// Lamp animations started in Start; each is played by the clip name "Market lamp".
	/// </summary>
	public List<Animation> listLamp;

	public TextMesh zenitkaLivel;
	public TextMesh zenitkaProperty1;
	public TextMesh zenitkaProperty2;
	public TextMesh zenitkaProperty3;
	public TextMesh zenitkaNewProperty1;
	public TextMesh zenitkaNewProperty2;
	public TextMesh zenitkaNewProperty3;
	public GameObject zenitkaNewLight;
	/// <summary>
	/// Read through GetComponent&lt;Text&gt;; its string is the displayed price. It is a separate
	/// literal from the threshold in ZenitkaBuy, so the two must be changed together.
	/// </summary>
	public Transform zenitkaCostBuy;
	public Button zenitkaButtonBy;

	public TextMesh pushkaLivel;
	public TextMesh pushkaProperty1;
	public TextMesh pushkaProperty2;
	public TextMesh pushkaNewProperty1;
	public TextMesh pushkaNewProperty2;
	public GameObject pushkaNewLight;
	public Transform pushkaCostBuy;
	public Button pushkaButtonBy;

	public TextMesh raketnicaLivel;
	public TextMesh raketnicaProperty1;
	public TextMesh raketnicaProperty2;
	public TextMesh raketnicaNewProperty1;
	public TextMesh raketnicaNewProperty2;
	public GameObject raketnicaNewLight;
	public Transform raketnicaCostBuy;
	public Button raketnicaButtonBy;
	public GameObject lightRaketnica;
	/// <summary>
	/// Rocket objects activated from level 2 upward. Nothing here deactivates them, so at levels 0
	/// and 1 they keep whatever state the scene gave them.
	/// </summary>
	public List<GameObject> listRacet;

	public TextMesh zenitkaAutoLivel;
	public TextMesh zenitkaAutoProperty1;
	public TextMesh zenitkaAutoProperty2;
	public TextMesh zenitkaAutoNewProperty1;
	public TextMesh zenitkaAutoNewProperty2;
	public GameObject zenitkaAutoNewLight;
	public Transform zenitkaAutoCostBuy;
	public Button zenitkaAutoButtonBy;
	public GameObject lightAutoZenitka;

	public TextMesh mineLivel;
	public TextMesh mineProperty1;
	public TextMesh mineProperty2;
	public TextMesh mineNewProperty1;
	public TextMesh mineNewProperty2;
	public GameObject mineNewLight;
	public Transform mineCostBuy;
	public Button mineButtonBy;
	public GameObject lightMine;
	/// <summary>
	/// Land mines (listMine) appear from level 2 and water mines (listwoterMine) only at level 3;
	/// this class never deactivates either list.
	/// </summary>
	public List<GameObject> listMine;
	public List<GameObject> listwoterMine;

	public TextMesh kitProperty1;
	/// <summary>
	/// Kit models. ReloadKit shows as many of them, in list order, as the saved kit count.
	/// </summary>
	public List<GameObject> listKit;

	public Text aDSLivel;
	public GameObject aDSNewLight;
	public Button aDSButtonBy;

	public Transform zenitkaBashnya;
	public Transform pushkaBashnya;
	public Transform zenitkaAutoBashnya;

	public GameObject panelAddMoney;
	public GameObject panelBuyMoney;
	public Text textCost5000;
	public Text textCost10000;
	public Text textCost15000;
	public Text textCost50000;
	public Text textCostNoADS;
	/// <summary>
	/// Coin-pack buy button; its interactable state follows buy_5000.
	/// </summary>
	public Transform ButtonBuy;
	public Text zagolovokAddMoney;
	public Text massageAddMoney;
	/// <summary>
	/// Heading colour for the not-enough-coins form of the add-money panel; addMoneyColor is used
	/// for the plain form.
	/// </summary>
	public Color errorColor;
	public Color addMoneyColor;

	/// <summary>
	/// Language index. 0 keeps the scene's own texts and selects the Russian strings in code, and 1
	/// selects English. Only SetLangvich assigns it.
	/// </summary>
	int lang;



	// Use this for initialization
	void Start () {
		// The lamps start first. The language must then be set before ReloadShop, because every
		// Reload method picks its caption strings from lang.
		foreach (Animation item in listLamp) {
			item.Play ("Market lamp");
		}
		// A missing key reads as 0, so a fresh install stays on language 0, and any nonzero saved
		// value maps to 1.
		if (PlayerPrefs.GetInt ("lang") == 0) {
			SetLangvich (0);
		} else {
			SetLangvich (1);
		}
		ReloadShop ();
		// Subscribes to the static purchase event; the handler credits coin packs and records the
		// no-ads flag.
		PurchaseManager.OnPurchaseConsumable += PurchaseManager_OnPurchaseConsumable;
		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
	}
	/// <summary>
	/// Index 0 only stores lang and leaves every text as it is in the scene. Any other index
	/// overwrites canvas labels through Transform.Find relative paths and 3D board labels through
	/// GameObject.Find, so renaming or moving any of those objects makes the lookup return null and
	/// the following GetComponent call throw.
	/// </summary>
	void SetLangvich (int index) {
		lang = index;
		if (index != 0) {
			canvas.transform.Find ("PanelNoMoney/ButtonADS/SowADS").GetComponent<Text> ().text = "Watch";
			canvas.transform.Find ("PanelNoMoney/ButtonPay/Text").GetComponent<Text> ().text = "buy";
			canvas.transform.Find ("PanelNoMoney/ButtonCancel/Text").GetComponent<Text> ().text = "cancel";
			canvas.transform.Find ("PanelBuyMoney/Group/ButtonCancel/Text").GetComponent<Text> ().text = "cancel";
			canvas.transform.Find ("WindAnswer/Button/Text").GetComponent<Text> ().text = "raise";
			canvas.transform.Find ("WindAnswer/Button (1)/Text").GetComponent<Text> ().text = "cancel";
			canvas.transform.Find ("PanelLoad/TextLoad").GetComponent<Text> ().text = "loading";

			// Each numbered board pair, Tablo_NN and Tablo_NN_tek, carries the property captions
			// for one shop item; Tablo_06 has no _tek copy.
			GameObject.Find ("Strelka_exit_4").GetComponent<TextMesh> ().text = "EXIT";
			GameObject.Find ("Strelka_exit_5").GetComponent<TextMesh> ().text = "EXIT";

			//----------------------------------------------------------------------
			GameObject.Find ("Market/Angar/Tablo_01/ThisLivel").GetComponent<TextMesh> ().text = "update";
			GameObject.Find ("Market/Angar/Tablo_01/Property1").GetComponent<TextMesh> ().text = "heating \n rate";
			GameObject.Find ("Market/Angar/Tablo_01/Property2").GetComponent<TextMesh> ().text = "Tracers";
			GameObject.Find ("Market/Angar/Tablo_01/Property3").GetComponent<TextMesh> ().text = "Caliber";

			GameObject.Find ("Market/Angar/Tablo_01_tek/Property1").GetComponent<TextMesh> ().text = "heating \n rate";
			GameObject.Find ("Market/Angar/Tablo_01_tek/Property2").GetComponent<TextMesh> ().text = "Tracers";
			GameObject.Find ("Market/Angar/Tablo_01_tek/Property3").GetComponent<TextMesh> ().text = "Caliber";
			//-----------------------------------------------------------------------
			GameObject.Find ("Market/Angar/Tablo_02/ThisLivel").GetComponent<TextMesh> ().text = "update";
			GameObject.Find ("Market/Angar/Tablo_02/Property1").GetComponent<TextMesh> ().text = "sighting \n range";
			GameObject.Find ("Market/Angar/Tablo_02/Property2").GetComponent<TextMesh> ().text = "Caliber";

			GameObject.Find ("Market/Angar/Tablo_02_tek/Property1").GetComponent<TextMesh> ().text = "sighting \n range";
			GameObject.Find ("Market/Angar/Tablo_02_tek/Property2").GetComponent<TextMesh> ().text = "Caliber";
			//-----------------------------------------------------------------------
			GameObject.Find ("Market/Angar/Tablo_03/ThisLivel").GetComponent<TextMesh> ().text = "update";
			GameObject.Find ("Market/Angar/Tablo_03/Property1").GetComponent<TextMesh> ().text = "shells";
			GameObject.Find ("Market/Angar/Tablo_03/Property2").GetComponent<TextMesh> ().text = "autogood";

			GameObject.Find ("Market/Angar/Tablo_03_tek/Property1").GetComponent<TextMesh> ().text = "shells";
			GameObject.Find ("Market/Angar/Tablo_03_tek/Property2").GetComponent<TextMesh> ().text = "autogood";
			//--------------------------------------------------------------------
			GameObject.Find ("Market/Angar/Tablo_04/ThisLivel").GetComponent<TextMesh> ().text = "update";
			GameObject.Find ("Market/Angar/Tablo_04/Property1").GetComponent<TextMesh> ().text = "Caliber";
			GameObject.Find ("Market/Angar/Tablo_04/Property2").GetComponent<TextMesh> ().text = "autogood";

			GameObject.Find ("Market/Angar/Tablo_04_tek/Property1").GetComponent<TextMesh> ().text = "Caliber";
			GameObject.Find ("Market/Angar/Tablo_04_tek/Property2").GetComponent<TextMesh> ().text = "autogood";
			//------------------------------------------------------------------------
			GameObject.Find ("Market/Angar/Tablo_05/ThisLivel").GetComponent<TextMesh> ().text = "update";
			GameObject.Find ("Market/Angar/Tablo_05/Property1").GetComponent<TextMesh> ().text = "on the \n land";
			GameObject.Find ("Market/Angar/Tablo_05/Property2").GetComponent<TextMesh> ().text = "on the \n water";

			GameObject.Find ("Market/Angar/Tablo_05_tek/Property1").GetComponent<TextMesh> ().text = "on the \n land";
			GameObject.Find ("Market/Angar/Tablo_05_tek/Property2").GetComponent<TextMesh> ().text = "on the \n water";
			//------------------------------------------------------------------------
			GameObject.Find ("Market/Angar/Tablo_06/ThisLivel").GetComponent<TextMesh> ().text = "first-aid \n kits";
			GameObject.Find ("Market/Angar/Tablo_06/Property1").GetComponent<TextMesh> ().text = "bought";
			//------------------------------------------------------------------------
			GameObject.Find ("Market/tablichka_01/ThisTable").GetComponent<TextMesh> ().text = "antiaircraft\ngun";
			GameObject.Find ("Market/tablichka_02/ThisTable").GetComponent<TextMesh> ().text = "gun";
			GameObject.Find ("Market/tablichka_03/ThisTable").GetComponent<TextMesh> ().text = "rocket\n launcher";
			GameObject.Find ("Market/tablichka_04/ThisTable").GetComponent<TextMesh> ().text = "automatic anti-\naircraft gun";
			GameObject.Find ("Market/tablichka_05/ThisTable").GetComponent<TextMesh> ().text = "minefields";
			GameObject.Find ("Market/tablichka_06/ThisTable").GetComponent<TextMesh> ().text = "health";
		}
	}

	/// <summary>
	/// Registered in Start and removed in OnDestroy; it takes no action when a scene loads.
	/// </summary>
	private void SceneManager_sceneLoaded (Scene arg0, LoadSceneMode arg1)
	{
	}

	void OnDestroy () {
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
	}

	/// <summary>
	/// Handles every consumable purchase event raised by PurchaseManager. While buy_5000 is false,
	/// the coin block runs for any product id: it starts from the decoded balance, adds 5000,
	/// 10000, 15000 or 50000 when the id matches, stores the result with an immediate save, then
	/// sets buy_5000 and closes the buy panel. For example, a balance of 1200 plus money_add_10000
	/// gives 11200. The no-ads check does not depend on buy_5000.
	/// </summary>
	private void PurchaseManager_OnPurchaseConsumable (PurchaseEventArgs args)
	{
		if (!buy_5000) {
			int money = GetMoney();
			if (args.purchasedProduct.definition.id == "money_add") {
				money += 5000;
			}
			if (args.purchasedProduct.definition.id == "money_add_10000") {
				money += 10000;
			}
			if (args.purchasedProduct.definition.id == "money_add_15000") {
				money += 15000;
			}
			if (args.purchasedProduct.definition.id == "money_add_50000") {
				money += 50000;
			}
			// Passing true makes SetMoney flush PlayerPrefs at once, so the credited coins persist
			// even if no other save follows.
			SetMoney (money, true);
			buy_5000 = true;
			ButtonBuy.GetComponent<Button> ().interactable = false;
			panelBuyMoney.SetActive (false);
			panelBuyMoney.SetActive (false);
			// Redraws the counter from the balance just written.
			ReloadMoney ();
		}
		// Stores the persistent no-ads flag and redraws the shop, so the no-ads item switches to
		// its bought state: price "----", button disabled, light off.
		if (args.purchasedProduct.definition.id == "no_ads") {
			PlayerPrefs.SetInt ("no_ADS", 1);
			PlayerPrefs.Save ();
			ReloadShop ();
		}
	}

	// Update is called once per frame
	void Update () {
		// The camera rig is moved every frame from the on-screen joystick.
		ReloadTransformJoystick ();
	}
	/// <summary>
	/// Turns and moves the object this script is on. Horizontal input yaws it at 50 degrees per
	/// second at full deflection, and vertical input moves it along its own forward at 2 units per
	/// second; for example, x = 0.5 held for one second turns it 25 degrees. Afterwards the
	/// position is clamped to x between -1 and 0.6 and z no lower than 84; z has no upper bound
	/// here.
	/// </summary>
	void ReloadTransformJoystick() {
		float x = CnInputManager.GetAxis ("Horizontal");
		float z = CnInputManager.GetAxis ("Vertical");

		Vector3 move = new Vector3 (x, z);

		// Dead zone: input shorter than about 0.032 (squared length 0.001) leaves the rig
		// untouched, clamps included.
		if (move.sqrMagnitude > 0.001f) {
			transform.Rotate (Vector3.up * Time.deltaTime * x * 50f);
			// Rotate runs before the move, so this frame's step already follows the new heading.
			transform.Translate(transform.forward * z * Time.deltaTime * 2f, Space.World);
			if (transform.position.x > 0.6f) {
				transform.position =  new Vector3 (0.6f, transform.position.y, transform.position.z);
			}
			if (transform.position.x < -1) {
				transform.position =  new Vector3 (-1, transform.position.y, transform.position.z);
			}
			if (transform.position.z < 84) {
				transform.position =  new Vector3 (transform.position.x, transform.position.y, 84);
			}
		}

	}
		
	/// <summary>
	/// Rebuilds every board from the saved levels. Each buy button is re-enabled before its Reload
	/// call because the Reload methods only ever disable it, at the top level. Without this, a
	/// button disabled earlier would stay off. The kit has no level cap and no button handling
	/// here.
	/// </summary>
	void ReloadShop() {
		int indexZenitka = PlayerPrefs.GetInt ("Zenitka");
		zenitkaButtonBy.interactable = true;
		ReloadZenitka (indexZenitka);

		int indexPushka = PlayerPrefs.GetInt ("Pushka");
		pushkaButtonBy.interactable = true;
		ReloadPushka (indexPushka);

		int indexRaketnica = PlayerPrefs.GetInt ("Raketnica");
		raketnicaButtonBy.interactable = true;
		ReloadRaketnica (indexRaketnica);

		int indexAutoZenitka = PlayerPrefs.GetInt ("AutoZenitka");
		zenitkaAutoButtonBy.interactable = true;
		ReloadAutoZenitka (indexAutoZenitka);

		int indexMine = PlayerPrefs.GetInt ("mine");
		mineButtonBy.interactable = true;
		ReloadMine (indexMine);

		int indexKit = PlayerPrefs.GetInt ("kit");
		ReloadKit (indexKit);

		ReloadMoney ();


		// A missing flag reads 0, so the no-ads offer stays visible until the purchase handler
		// stores 1. The price string comes from PurchaseManager on this same GameObject.
		if (PlayerPrefs.GetInt ("no_ADS")==0) {
			string cost =  GetComponent<PurchaseManager> ().CostProduct ("no_ads");
			textCostNoADS.text = "" + cost;
		
			if (lang == 0) {
				aDSLivel.text = "Отключить Рекламу";
			} else {
				aDSLivel.text = "No ADS";
			}

			aDSButtonBy.interactable = true;
			aDSNewLight.SetActive (true);
		} else {
			textCostNoADS.text = "----";
			aDSButtonBy.interactable = false;
			aDSNewLight.SetActive (false);
		}
	}

	/// <summary>
	/// Shows the decoded balance from GetMoney, not the raw stored value.
	/// </summary>
	public void ReloadMoney() {
		valueMoney.text = GetMoney ().ToString();
	}

	/// <summary>
	/// Draws the anti-aircraft gun board for saved levels 0 to 3, displayed as levels 1 to 4
	/// because this gun is owned from the start. Each branch sets the current values, the
	/// next-level values and the price of the next step, and swaps turret parts. At level 0 the
	/// Cylinder parts show and the Stvol barrels hide, at levels 1 and 2 the barrels show at normal
	/// scale, and at level 3 they widen to 1.2 on x and y and the buy button is disabled. Any other
	/// index updates only the level caption.
	/// </summary>
	void ReloadZenitka(int index) {
		if (lang == 0) {
			zenitkaLivel.text = "Уровень " + (index + 1).ToString();
		} else {
			zenitkaLivel.text = "Level " + (index + 1).ToString();
		}
		if (index == 0) {
			zenitkaProperty1.text = "100";
			zenitkaProperty2.text = "Нет";
			zenitkaProperty3.text = "45";
			zenitkaNewProperty1.text = "60";
			zenitkaNewProperty2.text = "Нет";
			zenitkaNewProperty3.text = "45";
			// These prices are display-only; ZenitkaBuy holds its own 3000, 4500 and 8000
			// thresholds, so a change must be made in both places.
			zenitkaCostBuy.GetComponent<Text> ().text = "3000";
			zenitkaBashnya.Find ("Box001/Cylinder002").gameObject.SetActive (true);
			zenitkaBashnya.Find ("Box001/Stvol").gameObject.SetActive (false);
			// Scale is set explicitly at every level, so the result never depends on what an
			// earlier redraw left.
			zenitkaBashnya.Find ("Box001/Stvol").localScale = new Vector3(1f, 1f, 1f);
			zenitkaBashnya.Find ("Box002/Cylinder001").gameObject.SetActive (true);
			zenitkaBashnya.Find ("Box002/Stvol").gameObject.SetActive (false);
			zenitkaBashnya.Find ("Box002/Stvol").localScale = new Vector3(1f, 1f, 1f);
		}
		if (index == 1) {
			zenitkaProperty1.text = "60";
			zenitkaProperty2.text = "Нет";
			zenitkaProperty3.text = "45";
			zenitkaNewProperty1.text = "60";
			zenitkaNewProperty2.text = "Да";
			zenitkaNewProperty3.text = "45";
			zenitkaCostBuy.GetComponent<Text> ().text = "4500";
			zenitkaBashnya.Find ("Box001/Cylinder002").gameObject.SetActive (false);
			zenitkaBashnya.Find ("Box001/Stvol").gameObject.SetActive (true);
			zenitkaBashnya.Find ("Box001/Stvol").localScale = new Vector3(1f, 1f, 1f);
			zenitkaBashnya.Find ("Box002/Cylinder001").gameObject.SetActive (false);
			zenitkaBashnya.Find ("Box002/Stvol").gameObject.SetActive (true);
			zenitkaBashnya.Find ("Box002/Stvol").localScale = new Vector3(1f, 1f, 1f);
		}
		if (index == 2) {
			zenitkaProperty1.text = "60";
			zenitkaProperty2.text = "Да";
			zenitkaProperty3.text = "45";
			zenitkaNewProperty1.text = "60";
			zenitkaNewProperty2.text = "Да";
			zenitkaNewProperty3.text = "75";
			zenitkaCostBuy.GetComponent<Text> ().text = "8000";
			zenitkaBashnya.Find ("Box001/Cylinder002").gameObject.SetActive (false);
			zenitkaBashnya.Find ("Box001/Stvol").gameObject.SetActive (true);
			zenitkaBashnya.Find ("Box001/Stvol").localScale = new Vector3(1f, 1f, 1f);
			zenitkaBashnya.Find ("Box002/Cylinder001").gameObject.SetActive (false);
			zenitkaBashnya.Find ("Box002/Stvol").gameObject.SetActive (true);
			zenitkaBashnya.Find ("Box002/Stvol").localScale = new Vector3(1f, 1f, 1f);
		}
		if (index == 3) {
			zenitkaProperty1.text = "60";
			zenitkaProperty2.text = "Да";
			zenitkaProperty3.text = "75";
			zenitkaNewProperty1.text = "-";
			zenitkaNewProperty2.text = "-";
			zenitkaNewProperty3.text = "-";
			// At the top level the next-level column shows dashes, the highlight light turns off
			// and the button is disabled.
			zenitkaNewLight.SetActive (false);
			zenitkaCostBuy.GetComponent<Text> ().text = "----";
			zenitkaButtonBy.interactable = false;
			zenitkaBashnya.Find ("Box001/Cylinder002").gameObject.SetActive (false);
			zenitkaBashnya.Find ("Box001/Stvol").gameObject.SetActive (true);
			zenitkaBashnya.Find ("Box001/Stvol").localScale = new Vector3(1.2f, 1.2f, 1f);
			zenitkaBashnya.Find ("Box002/Cylinder001").gameObject.SetActive (false);
			zenitkaBashnya.Find ("Box002/Stvol").gameObject.SetActive (true);
			zenitkaBashnya.Find ("Box002/Stvol").localScale = new Vector3(1.2f, 1.2f, 1f);
		}
	}
	/// <summary>
	/// Cannon board for levels 0 to 2, displayed as 1 to 3. The barrel model swaps from Stvol_1 to
	/// Stvol_2 from level 1 on, and the prices 3000 and 8000 match the thresholds in PushkaBuy.
	/// </summary>
	void ReloadPushka(int index) {
		if (lang == 0) {
			pushkaLivel.text = "Уровень " + (index + 1).ToString();
		} else {
			pushkaLivel.text = "Level " + (index + 1).ToString();
		}
		if (index == 0) {
			pushkaProperty1.text = "300";
			pushkaProperty2.text = "140";
			pushkaNewProperty1.text = "800";
			pushkaNewProperty2.text = "140";
			pushkaCostBuy.GetComponent<Text> ().text = "3000";
			pushkaBashnya.Find ("Stvol_1").gameObject.SetActive (true);
			pushkaBashnya.Find ("Stvol_2").gameObject.SetActive (false);
		}
		if (index == 1) {
			pushkaProperty1.text = "800";
			pushkaProperty2.text = "140";
			pushkaNewProperty1.text = "800";
			pushkaNewProperty2.text = "210";
			pushkaCostBuy.GetComponent<Text> ().text = "8000";
			pushkaBashnya.Find ("Stvol_1").gameObject.SetActive (false);
			pushkaBashnya.Find ("Stvol_2").gameObject.SetActive (true);
		}
		if (index == 2) {
			pushkaProperty1.text = "800";
			pushkaProperty2.text = "210";
			pushkaNewProperty1.text = "-";
			pushkaNewProperty2.text = "-";
			pushkaNewLight.SetActive (false);
			pushkaCostBuy.GetComponent<Text> ().text = "----";
			pushkaButtonBy.interactable = false;
			pushkaBashnya.Find ("Stvol_1").gameObject.SetActive (false);
			pushkaBashnya.Find ("Stvol_2").gameObject.SetActive (true);
		}
	}
	/// <summary>
	/// The rocket launcher, AutoZenitka and mine boards show the raw index, so "Level 0" means not
	/// bought: the current values are dashes and the item's light is off. The rocket launcher runs
	/// from level 0 to 3, and its rockets in listRacet appear from level 2.
	/// </summary>
	void ReloadRaketnica(int index) {
		if (lang == 0) {
			raketnicaLivel.text = "Уровень " + (index).ToString();
		} else {
			raketnicaLivel.text = "Level " + (index).ToString();
		}
		if (index == 0) {
			raketnicaProperty1.text = "-";
			raketnicaProperty2.text = "-";
			raketnicaNewProperty1.text = "8";
			raketnicaNewProperty2.text = "нет";
			raketnicaCostBuy.GetComponent<Text> ().text = "3000";
			lightRaketnica.SetActive (false);
		}
		if (index == 1) {
			raketnicaProperty1.text = "8";
			raketnicaProperty2.text = "нет";
			raketnicaNewProperty1.text = "12";
			raketnicaNewProperty2.text = "нет";
			raketnicaCostBuy.GetComponent<Text> ().text = "5000";
			lightRaketnica.SetActive (true);
		}
		if (index == 2) {
			raketnicaProperty1.text = "12";
			raketnicaProperty2.text = "нет";
			raketnicaNewProperty1.text = "12";
			raketnicaNewProperty2.text = "да";
			raketnicaCostBuy.GetComponent<Text> ().text = "8000";
			foreach (GameObject item in listRacet) {
				item.SetActive (true);
			}
			lightRaketnica.SetActive (true);
		}
		if (index == 3) {
			raketnicaProperty1.text = "12";
			raketnicaProperty2.text = "да";
			raketnicaNewProperty1.text = "-";
			raketnicaNewProperty2.text = "-";
			raketnicaNewLight.SetActive (false);
			raketnicaCostBuy.GetComponent<Text> ().text = "----";
			raketnicaButtonBy.interactable = false;
			foreach (GameObject item in listRacet) {
				item.SetActive (true);
			}
			lightRaketnica.SetActive (true);
		}
	}
	/// <summary>
	/// Automatic gun, levels 0 to 2, with steps priced 4000 and then 6000. Its turret parts are set
	/// the same way at every level, so only the light and the texts mark the change.
	/// </summary>
	void ReloadAutoZenitka(int index) {
		if (lang == 0) {
			zenitkaAutoLivel.text = "Уровень " + (index).ToString();
		} else {
			zenitkaAutoLivel.text = "Level " + (index).ToString();
		}
		if (index == 0) {
			zenitkaAutoProperty1.text = "-";
			zenitkaAutoProperty2.text = "-";
			zenitkaAutoNewProperty1.text = "45";
			zenitkaAutoNewProperty2.text = "да";
			zenitkaAutoCostBuy.GetComponent<Text> ().text = "4000";
			lightAutoZenitka.SetActive (false);
			zenitkaAutoBashnya.Find ("Box001/Cylinder002").gameObject.SetActive (false);
			zenitkaAutoBashnya.Find ("Box001/Stvol").gameObject.SetActive (true);
			zenitkaAutoBashnya.Find ("Box001/Stvol").localScale = new Vector3(1f, 1f, 1f);
			zenitkaAutoBashnya.Find ("Box002/Cylinder001").gameObject.SetActive (false);
			zenitkaAutoBashnya.Find ("Box002/Stvol").gameObject.SetActive (true);
			zenitkaAutoBashnya.Find ("Box002/Stvol").localScale = new Vector3(1f, 1f, 1f);
		}
		if (index == 1) {
			zenitkaAutoProperty1.text = "45";
			zenitkaAutoProperty2.text = "да";
			zenitkaAutoNewProperty1.text = "75";
			zenitkaAutoNewProperty2.text = "да";
			zenitkaAutoCostBuy.GetComponent<Text> ().text = "6000";
			lightAutoZenitka.SetActive (true);
			zenitkaAutoBashnya.Find ("Box001/Cylinder002").gameObject.SetActive (false);
			zenitkaAutoBashnya.Find ("Box001/Stvol").gameObject.SetActive (true);
			zenitkaAutoBashnya.Find ("Box001/Stvol").localScale = new Vector3(1f, 1f, 1f);
			zenitkaAutoBashnya.Find ("Box002/Cylinder001").gameObject.SetActive (false);
			zenitkaAutoBashnya.Find ("Box002/Stvol").gameObject.SetActive (true);
			zenitkaAutoBashnya.Find ("Box002/Stvol").localScale = new Vector3(1f, 1f, 1f);
		}
		if (index == 2) {
			zenitkaAutoProperty1.text = "75";
			zenitkaAutoProperty2.text = "да";
			zenitkaAutoNewProperty1.text = "-";
			zenitkaAutoNewProperty2.text = "-";
			zenitkaAutoNewLight.SetActive (false);
			zenitkaAutoCostBuy.GetComponent<Text> ().text = "----";
			zenitkaAutoButtonBy.interactable = false;
			lightAutoZenitka.SetActive (true);
			zenitkaAutoBashnya.Find ("Box001/Cylinder002").gameObject.SetActive (false);
			zenitkaAutoBashnya.Find ("Box001/Stvol").gameObject.SetActive (true);
			zenitkaAutoBashnya.Find ("Box001/Stvol").localScale = new Vector3(1f, 1f, 1f);
			zenitkaAutoBashnya.Find ("Box002/Cylinder001").gameObject.SetActive (false);
			zenitkaAutoBashnya.Find ("Box002/Stvol").gameObject.SetActive (true);
			zenitkaAutoBashnya.Find ("Box002/Stvol").localScale = new Vector3(1f, 1f, 1f);
		}
	}
	/// <summary>
	/// Mine fields, levels 0 to 3, with steps priced 3000, 3000 and 6000. Level 2 activates the
	/// land mines, and level 3 activates the water mines as well.
	/// </summary>
	void ReloadMine(int index) {
		if (lang == 0) {
			mineLivel.text = "Уровень " + (index).ToString();
		} else {
			mineLivel.text = "Level " + (index).ToString();
		}
		if (index == 0) {
			mineProperty1.text = "-";
			mineProperty2.text = "-";
			mineNewProperty1.text = "100";
			mineNewProperty2.text = "0";
			mineCostBuy.GetComponent<Text> ().text = "3000";
			lightMine.SetActive (false);
		}
		if (index == 1) {
			mineProperty1.text = "100";
			mineProperty2.text = "0";
			mineNewProperty1.text = "200";
			mineNewProperty2.text = "0";
			mineCostBuy.GetComponent<Text> ().text = "3000";
			lightMine.SetActive (true);
		}
		if (index == 2) {
			mineProperty1.text = "200";
			mineProperty2.text = "0";
			mineNewProperty1.text = "200";
			mineNewProperty2.text = "60";
			mineCostBuy.GetComponent<Text> ().text = "6000";
			foreach (GameObject item in listMine) {
				item.SetActive (true);
			}
			lightMine.SetActive (true);
		}
		if (index == 3) {
			mineProperty1.text = "200";
			mineProperty2.text = "60";
			mineNewProperty1.text = "-";
			mineNewProperty2.text = "-";
			mineNewLight.SetActive (false);
			mineCostBuy.GetComponent<Text> ().text = "----";
			mineButtonBy.interactable = false;
			foreach (GameObject item in listMine) {
				item.SetActive (true);
			}
			foreach (GameObject item in listwoterMine) {
				item.SetActive (true);
			}
			lightMine.SetActive (true);
		}
	}

	/// <summary>
	/// Shows the kit count and activates the first index objects of listKit, hiding the rest. The
	/// counter a is 1-based: with index 3 and five objects, objects 1 to 3 are on and 4 and 5 are
	/// off. A count above the list size shows them all.
	/// </summary>
	void ReloadKit(int index) {
		kitProperty1.text = index.ToString ();
		int a = 1;
		foreach (GameObject item in listKit) {
			if (a <= index) {
				item.SetActive (true);
			} else {
				item.SetActive (false);
			}
			a++;
		}
	}

	/// <summary>
	/// Opens the confirmation for code 1; the purchase itself runs only after UpAnswer.
	/// </summary>
	public void ZenitkaBuyUp() {
		if (lang == 0) {
			answerUp ("Повысить уровень зенитки?", 1);
		} else {
			answerUp("To raise the level of anti-aircraft guns?", 1);
		}
	}

	/// <summary>
	/// Reads the balance and the level once, so exactly one branch runs and one buy never advances
	/// two levels. On success the level key is saved with PlayerPrefs.Save, which also flushes the
	/// money that SetMoney wrote without saving. On failure the add-money panel opens in its error
	/// form. At level 3 no branch matches and nothing is charged.
	/// </summary>
	void ZenitkaBuy() {
		int money = GetMoney ();
		int indexZenitka = PlayerPrefs.GetInt ("Zenitka");
		if (indexZenitka == 0) {
			if (money >= 3000) {
				money -= 3000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("Zenitka", 1);
				PlayerPrefs.Save ();
				ReloadZenitka (1);
			} else {
				OpenAddMoney (true);
			}
		}
		if (indexZenitka == 1) {
			if (money >= 4500) {
				money -= 4500;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("Zenitka", 2);
				PlayerPrefs.Save ();
				ReloadZenitka (2);
			} else {
				OpenAddMoney (true);
			}
		}
		if (indexZenitka == 2) {
			if (money >= 8000) {
				money -= 8000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("Zenitka", 3);
				PlayerPrefs.Save ();
				ReloadZenitka (3);
			} else {
				OpenAddMoney (true);
			}
		}
		// The counter is refreshed on every path, whether or not coins were charged.
		ReloadMoney ();
	}

	/// <summary>
	/// Shows the confirmation window with the given text and remembers which buy to run; a second
	/// call before confirming replaces the pending code.
	/// </summary>
	void answerUp(string massage, int index) {
		windAnswer.SetActive (true);
		textAnswer.text = massage;
		indexBy = index;
	}

	/// <summary>
	/// Runs the buy for the pending code, then resets the code to 0 and hides the window, so a
	/// second press without a new answerUp does nothing. Code 0 or any unknown value just closes
	/// the window.
	/// </summary>
	public void UpAnswer() {
		if (indexBy == 1) {
			ZenitkaBuy ();
		}
		if (indexBy == 2) {
			PushkaBuy ();
		}
		if (indexBy == 3) {
			RaketnicaBuy ();
		}
		if (indexBy == 4) {
			ZenitkaAutoBuy ();
		}
		if (indexBy == 5) {
			MineBuy ();
		}
		if (indexBy == 6) {
			KitBuy ();
		}

		indexBy = 0;
		windAnswer.SetActive (false);
	}

	public void PushkaBuyUp() {
		if (lang == 0) {
			answerUp ("Повысить уровень пушки?", 2);
		} else {
			answerUp("Increase the level of the gun?", 2);
		}
	}
	/// <summary>
	/// Same pattern as ZenitkaBuy with two steps: 3000 coins to reach level 1 and 8000 to reach
	/// level 2. At level 2 no branch matches.
	/// </summary>
	void PushkaBuy() {
		int money = GetMoney ();
		int indexPushka = PlayerPrefs.GetInt ("Pushka");
		if (indexPushka == 0) {
			if (money >= 3000) {
				money -= 3000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("Pushka", 1);
				PlayerPrefs.Save ();
				ReloadPushka (1);
			} else {
				OpenAddMoney (true);
			}
		}
		if (indexPushka == 1) {
			if (money >= 8000) {
				money -= 8000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("Pushka", 2);
				PlayerPrefs.Save ();
				ReloadPushka (2);
			} else {
				OpenAddMoney (true);
			}
		}
		ReloadMoney ();
	}

	public void RaketnicaBuyUp() {
		if (lang == 0) {
			answerUp ("Повысить уровень ракетной установки?", 3);
		} else {
			answerUp("Raise the level of the rocket launcher?", 3);
		}
	}
	/// <summary>
	/// Three steps, at 3000, 5000 and 8000, to levels 1, 2 and 3; at level 3 nothing is charged.
	/// </summary>
	public void RaketnicaBuy() {
		int money = GetMoney ();
		int indexRaketnica = PlayerPrefs.GetInt ("Raketnica");
		if (indexRaketnica == 0) {
			if (money >= 3000) {
				money -= 3000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("Raketnica", 1);
				PlayerPrefs.Save ();
				ReloadRaketnica (1);
			} else {
				OpenAddMoney (true);
			}
		}
		if (indexRaketnica == 1) {
			if (money >= 5000) {
				money -= 5000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("Raketnica", 2);
				PlayerPrefs.Save ();
				ReloadRaketnica (2);
			} else {
				OpenAddMoney (true);
			}
		}
		if (indexRaketnica == 2) {
			if (money >= 8000) {
				money -= 8000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("Raketnica", 3);
				PlayerPrefs.Save ();
				ReloadRaketnica (3);
			} else {
				OpenAddMoney (true);
			}
		}
		ReloadMoney ();
	}

	public void ZenitkaAutoBuyUp() {
		if (lang == 0) {
			answerUp ("Повысить уровень автоматической зенитки?", 4);
		} else {
			answerUp("Increase the level of automatic anti-aircraft guns?", 4);
		}
	}
	/// <summary>
	/// Two steps, at 4000 and 6000; at level 2 nothing is charged.
	/// </summary>
	public void ZenitkaAutoBuy() {
		int money = GetMoney ();
		int indexZenitkaAuto = PlayerPrefs.GetInt ("AutoZenitka");
		if (indexZenitkaAuto == 0) {
			if (money >= 4000) {
				money -= 4000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("AutoZenitka", 1);
				PlayerPrefs.Save ();
				ReloadAutoZenitka (1);
			} else {
				OpenAddMoney (true);
			}
		}
		if (indexZenitkaAuto == 1) {
			if (money >= 6000) {
				money -= 6000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("AutoZenitka", 2);
				PlayerPrefs.Save ();
				ReloadAutoZenitka (2);
			} else {
				OpenAddMoney (true);
			}
		}
		ReloadMoney ();
	}

	public void MineBuyUp() {
		if (lang == 0) {
			answerUp ("Повысить уровень минных полей?", 5);
		} else {
			answerUp("To raise the level of minefields?", 5);
		}
	}
	/// <summary>
	/// Three steps, at 3000, 3000 and 6000; at level 3 nothing is charged.
	/// </summary>
	public void MineBuy() {
		int money = GetMoney ();
		int indexMine = PlayerPrefs.GetInt ("mine");
		if (indexMine == 0) {
			if (money >= 3000) {
				money -= 3000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("mine", 1);
				PlayerPrefs.Save ();
				ReloadMine (1);
			} else {
				OpenAddMoney (true);
			}
		}
		if (indexMine == 1) {
			if (money >= 3000) {
				money -= 3000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("mine", 2);
				PlayerPrefs.Save ();
				ReloadMine (2);
			} else {
				OpenAddMoney (true);
			}
		}
		if (indexMine == 2) {
			if (money >= 6000) {
				money -= 6000;
				SetMoney (money, false);
				PlayerPrefs.SetInt ("mine", 3);
				PlayerPrefs.Save ();
				ReloadMine (3);
			} else {
				OpenAddMoney (true);
			}
		}
		ReloadMoney ();
	}
	public void KitBuyUp() {
		if (lang == 0) {
			answerUp ("купить 5 аптечек?", 6);
		} else {
			answerUp("buy 5 first aid kits?", 6);
		}
	}
	/// <summary>
	/// Kits have no cap: each confirmed buy costs 2500 and adds 5 to the saved count. For example,
	/// 3 kits and 4000 coins become 8 kits and 1500 coins.
	/// </summary>
	public void KitBuy() {
		int money = GetMoney ();
		int indexKit = PlayerPrefs.GetInt ("kit");
		if (money >= 2500) {
			money -= 2500;
			SetMoney (money, false);
			PlayerPrefs.SetInt ("kit", (indexKit + 5));
			PlayerPrefs.Save ();
			ReloadKit (indexKit + 5);
		} else {
			OpenAddMoney (true);
		}
		ReloadMoney ();
	}

	/// <summary>
	/// Starts loading build-index scene 1 in the background and shows the loading panel with its
	/// "LoadScene" animation while it loads.
	/// </summary>
	public void CloseShop() {
		SceneManager.LoadSceneAsync (1);
		panelLoad.SetActive (true);
		panelLoad.GetComponent<Animation>().Play("LoadScene");
	}

	/// <summary>
	/// Hides the window without resetting indexBy; the next answerUp replaces the code.
	/// </summary>
	public void CloseAnswer() {
		windAnswer.SetActive (false);
	}

	/// <summary>
	/// Spawns an error panel from the prefab under the canvas, sets its child Text and plays its
	/// "PanelError" animation; this method does not destroy the instance.
	/// </summary>
	void SendError(string textMasage) {
		Transform panelError = Instantiate (prefPanelError, canvas);
		panelError.Find ("Text").GetComponent<Text> ().text = textMasage;
		panelError.GetComponent<Animation> ().Play ("PanelError");
	}

	/// <summary>
	/// With error true the panel shows the not-enough-coins heading in errorColor; with false it
	/// shows the plain invitation in addMoneyColor. The coin-pack button is enabled only while
	/// buy_5000 is false.
	/// </summary>
	public void OpenAddMoney(bool error) {
		panelAddMoney.SetActive (true);
		string title;
		string messageText;
		if (error) {
			if (lang == 0) {
				title = "Не хватает монет";
				messageText = "У вас не хватает монет. Вы можете заработать 300 монет посмотрев один рекламный ролик или купить монеты за деньги.";
			} else {
				title = "Not enough coins";
				messageText = "You don't have enough coins. You can earn 300 coins after watching a promotional video or buy coins for money.";
			}
			zagolovokAddMoney.color = errorColor;
		} else {
			if (lang == 0) {
				title = "Добавьте себе монет";
				messageText = "Вы можете заработать 300 монет посмотрев один рекламный ролик или купить монеты за деньги.";
			} else {
				title = "Add yourself coins";
				messageText = "You can earn 300 coins after watching a promotional video or buy coins for money.";
			}
			zagolovokAddMoney.color = addMoneyColor;
		}
		if (buy_5000) {
			ButtonBuy.GetComponent<Button> ().interactable = false;
		} else {
			ButtonBuy.GetComponent<Button> ().interactable = true;
		}
		zagolovokAddMoney.text = title;
		massageAddMoney.text = messageText;
	}

	public void ClosePanelAddMoney() {
		panelAddMoney.SetActive (false);
	}

	/// <summary>
	/// Fetches the store prices of the four coin packs from PurchaseManager on this GameObject and
	/// prefixes them with "за" or "for". It then swaps the add-money panel for the buy panel.
	/// </summary>
	public void OpenPanelBuyMoney() {
		string textcost5000 = GetComponent<PurchaseManager> ().CostProduct ("money_add");
		string textcost10000 = GetComponent<PurchaseManager> ().CostProduct ("money_add_10000");
		string textcost15000 = GetComponent<PurchaseManager> ().CostProduct ("money_add_15000");
		string textcost50000 = GetComponent<PurchaseManager> ().CostProduct ("money_add_50000");
		if (lang == 0) {
			textCost5000.text = "за " + textcost5000;
			textCost10000.text = "за " + textcost10000;
			textCost15000.text = "за " + textcost15000;
			textCost50000.text = "за " + textcost50000;
		} else {
			textCost5000.text = "for " + textcost5000;
			textCost10000.text = "for " + textcost10000;
			textCost15000.text = "for " + textcost15000;
			textCost50000.text = "for " + textcost50000;
		}
		panelAddMoney.SetActive (false);
		panelBuyMoney.SetActive (true);
	}
	public void ClosePanelBuyMoney() {
		panelBuyMoney.SetActive (false);
	}

	/// <summary>
	/// Entering a trigger whose object is named exactly "Exit" leaves the shop through CloseShop.
	/// </summary>
	void OnTriggerEnter(Collider collision) {
		if (collision.transform.name == "Exit") {
			CloseShop ();
		}
	}

	/// <summary>
	/// Stores the balance plus a fresh random delta in [-1000, 5000) under "money", and the delta
	/// itself under "delta_money", so GetMoney can subtract it back. For example, 7000 with a delta
	/// of 1200 stores 8200 and 1200. Both keys must always be written together, because writing
	/// "money" alone would make GetMoney return a wrong balance. With save false, flushing is left
	/// to the caller.
	/// </summary>
	void SetMoney(int money, bool save) {
		int delta = Random.Range (-1000, 5000);
		money += delta;
		PlayerPrefs.SetInt("money", money);
		PlayerPrefs.SetInt ("delta_money", delta);
		if (save) {
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// Inverse of SetMoney: 8200 minus 1200 gives 7000. When neither key exists both read 0, so a
	/// new player has 0 coins.
	/// </summary>
	int GetMoney() {
		int money = PlayerPrefs.GetInt ("money");
		money -= PlayerPrefs.GetInt ("delta_money");
		return money;
	}

	/// <summary>
	/// Jumps the camera rig to one of seven fixed viewpoints. Views 1 to 3 and 4 to 6 share the z
	/// values 92.6, 89.1 and 85.3 but face opposite ways: roughly a quarter turn about the vertical
	/// axis one way for 1 to 3, the other way for 4 to 6, and a half turn for 7. Any other index
	/// leaves the rig where it is.
	/// </summary>
	public void TranslateCamera(int index) {
		if (index == 1) {
			transform.position = new Vector3 (-0.3f, -1.5f, 92.6f);
			transform.rotation = new Quaternion (0f, 0.7f, 0.0f, 0.7f);
		}
		if (index == 2) {
			transform.position = new Vector3 (-0.3f, -1.5f, 89.1f);
			transform.rotation = new Quaternion (0, 0.7f, 0.0f, 0.7f);
		}
		if (index == 3) {
			transform.position = new Vector3 (-0.3f, -1.5f, 85.3f);
			transform.rotation = new Quaternion (0, 0.7f, 0.0f, 0.7f);
		}
		if (index == 4) {
			transform.position = new Vector3 (-0.1f, -1.5f, 85.3f);
			transform.rotation = new Quaternion (0, 0.7f, 0.0f, -0.7f);
		}
		if (index == 5) {
			transform.position = new Vector3 (-0.1f, -1.5f, 89.1f);
			transform.rotation = new Quaternion (0.0f, 0.7f, 0.0f, -0.7f);
		}
		if (index == 6) {
			transform.position = new Vector3 (-0.1f, -1.5f, 92.6f);
			transform.rotation = new Quaternion (0, 0.7f, 0.0f, -0.7f);
		}
		if (index == 7) {
			transform.position = new Vector3 (0.1f, -1.5f, 85f);
			transform.rotation = new Quaternion (0, 1, 0.0f, 0);
		}
	}

	/// <summary>
	/// Loads build-index scene 3 synchronously, replacing the shop scene.
	/// </summary>
	public void ADS_Show() {
		SceneManager.LoadScene (3);
	}
}
