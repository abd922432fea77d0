// Scene 2, the shop: the camera (ShopScript, PurchaseManager) that walks with the joystick inside the hangar
// (x -1..0.6, z >= 84) into the "Exit" trigger; the Market's boards (TextMesh), the guns on show, the Canvas.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static void Shop()
    {
        // The camera starts at the same x and y as the Exit object, 6 units short of it in z (89
        // against 95), so walking straight ahead reaches it.
        GameObject cam = MainCamera("MainCamera", -0.2f, -1.5f, 89).gameObject.Sphere(0.3f, true, 1, true);
        // The ShopScript reference is kept because every field set below belongs to it;
        // PurchaseManager sits on the same camera object.
        var shop = Add<ShopScript>(cam);
        Add<PurchaseManager>(cam);
        Obj("Exit").At(-0.2f, -1.5f, 95).Sphere(1, true);

        // Text meshes are added with a null parent, while T below passes the canvas; M is reused
        // for every board path.
        TextMesh M(string path) => Add<TextMesh>(path, null);
        // These four texts and the table labels below are created but not handed to any ShopScript
        // field.
        foreach (string p in new[] { "Strelka_exit_4", "Strelka_exit_5", "Market/Angar/Tablo_06/ThisLivel", "Market/Angar/Tablo_06/Property1" })
            M(p);
        // The 0 before {i} is literal, so i must stay below 10: i = 3 gives tablichka_03, but 10
        // would give tablichka_010.
        for (int i = 1; i <= 6; i++) M($"Market/tablichka_0{i}/ThisTable");
        for (int i = 1; i <= 5; i++)
            foreach (string p in new[] { "ThisLivel", "Property1", "Property2", "Property3" })
            {
                // Each of boards 1 to 5 gets the same four texts twice, on the next-level board
                // and on its _tek twin, for 40 in all.
                M($"Market/Angar/Tablo_0{i}/{p}");
                M($"Market/Angar/Tablo_0{i}_tek/{p}");
            }
        // Board i: the current level and values on Tablo_0i_tek, the next level's on Tablo_0i, with its NewLight.
        TextMesh Level(int i) => M($"Market/Angar/Tablo_0{i}_tek/Livel");
        TextMesh Now(int i, int n) => M($"Market/Angar/Tablo_0{i}_tek/Value{n}");
        TextMesh Next(int i, int n) => M($"Market/Angar/Tablo_0{i}/Value{n}");
        GameObject NewLight(int i) => Obj($"Market/Angar/Tablo_0{i}/NewLight");
        // Items returns path+n for n from 1 to count, in order, each switched on or off by the
        // flag (off by default); Items("Market/Mines/Mine", 3) gives Mine1, Mine2, Mine3.
        List<GameObject> Items(string path, int count, bool on = false) =>
            Enumerable.Range(1, count).Select(n => { GameObject g = Obj(path + n); g.SetActive(on); return g; }).ToList();
        Transform Bashnya(string path, bool zenitka)
        {
            // The turret's children are created under it but not returned. The zenitka form gets
            // two barrels and two cylinders under Box001 and Box002, the other form only Stvol_1
            // and Stvol_2.
            Transform b = Obj(path).transform;
            foreach (string p in zenitka ? new[] { "Box001/Cylinder002", "Box001/Stvol", "Box002/Cylinder001", "Box002/Stvol" } : new[] { "Stvol_1", "Stvol_2" })
                Obj(p, b);
            return b;
        }

        // The canvas has to exist before T, Buy and the Obj calls below, which all use it as their
        // parent.
        Transform canvas = Obj("Canvas").transform;
        Text T(string path) => Add<Text>(path, canvas);
        foreach (string p in new[] { "PanelNoMoney/ButtonADS/SowADS", "PanelNoMoney/ButtonPay/Text", "PanelNoMoney/ButtonCancel/Text",
            "PanelBuyMoney/Group/ButtonCancel/Text", "WindAnswer/Button/Text", "WindAnswer/Button (1)/Text", "PanelLoad/TextLoad" })
            T(p);
        // A buy button with its price text ("Cost"), as ShopScript's ...CostBuy and ...ButtonBy fields.
        Button Buy(string name, out Transform cost)
        {
            // The price text is created as the button's Cost child before the button itself, and
            // is handed back through the out parameter.
            cost = T(name + "/Cost").transform;
            return Add<Button>(name, canvas);
        }

        shop.canvas = canvas;
        shop.prefPanelError = ErrorPanel();
        // Only PanelLoad gets an Animation component; this panel, WindAnswer, PanelNoMoney and
        // PanelBuyMoney all go through Off.
        shop.panelLoad = Obj("PanelLoad", canvas, typeof(Animation)).Off();
        shop.windAnswer = Obj("WindAnswer", canvas).Off();
        shop.textAnswer = T("WindAnswer/Text");
        shop.valueMoney = T("ValueMoney");
        // Lamp1 to Lamp3, in that order, each with its Animation.
        shop.listLamp = Enumerable.Range(1, 3).Select(i => Add<Animation>("Market/Lamp" + i, null)).ToList();

        // The board numbers map to guns: 1 zenitka, 2 pushka, 3 raketnica, 4 auto zenitka, 5 mine
        // and 6 kit. Only the zenitka has a third property.
        shop.zenitkaLivel = Level(1);
        shop.zenitkaProperty1 = Now(1, 1);
        shop.zenitkaProperty2 = Now(1, 2);
        shop.zenitkaProperty3 = Now(1, 3);
        shop.zenitkaNewProperty1 = Next(1, 1);
        shop.zenitkaNewProperty2 = Next(1, 2);
        shop.zenitkaNewProperty3 = Next(1, 3);
        shop.zenitkaNewLight = NewLight(1);
        shop.zenitkaButtonBy = Buy("BuyZenitka", out shop.zenitkaCostBuy);
        shop.zenitkaBashnya = Bashnya("Market/Zenitka/Bashnya", true);

        shop.pushkaLivel = Level(2);
        shop.pushkaProperty1 = Now(2, 1);
        shop.pushkaProperty2 = Now(2, 2);
        shop.pushkaNewProperty1 = Next(2, 1);
        shop.pushkaNewProperty2 = Next(2, 2);
        shop.pushkaNewLight = NewLight(2);
        shop.pushkaButtonBy = Buy("BuyPushka", out shop.pushkaCostBuy);
        shop.pushkaBashnya = Bashnya("Market/Pushka/Bashnya", false);

        shop.raketnicaLivel = Level(3);
        shop.raketnicaProperty1 = Now(3, 1);
        shop.raketnicaProperty2 = Now(3, 2);
        shop.raketnicaNewProperty1 = Next(3, 1);
        shop.raketnicaNewProperty2 = Next(3, 2);
        shop.raketnicaNewLight = NewLight(3);
        shop.raketnicaButtonBy = Buy("BuyRaketnica", out shop.raketnicaCostBuy);
        // Instead of a turret, the raketnica gets a light and four rockets, Racet1 to Racet4, all
        // off.
        shop.lightRaketnica = Obj("Market/LightRaketnica");
        shop.listRacet = Items("Market/Raketnica/Racet", 4);

        shop.zenitkaAutoLivel = Level(4);
        shop.zenitkaAutoProperty1 = Now(4, 1);
        shop.zenitkaAutoProperty2 = Now(4, 2);
        shop.zenitkaAutoNewProperty1 = Next(4, 1);
        shop.zenitkaAutoNewProperty2 = Next(4, 2);
        shop.zenitkaAutoNewLight = NewLight(4);
        shop.zenitkaAutoButtonBy = Buy("BuyAutoZenitka", out shop.zenitkaAutoCostBuy);
        shop.lightAutoZenitka = Obj("Market/LightAutoZenitka");
        shop.zenitkaAutoBashnya = Bashnya("Market/AutoZenitka/Bashnya", true);

        shop.mineLivel = Level(5);
        shop.mineProperty1 = Now(5, 1);
        shop.mineProperty2 = Now(5, 2);
        shop.mineNewProperty1 = Next(5, 1);
        shop.mineNewProperty2 = Next(5, 2);
        shop.mineNewLight = NewLight(5);
        shop.mineButtonBy = Buy("BuyMine", out shop.mineCostBuy);
        shop.lightMine = Obj("Market/LightMine");
        shop.listMine = Items("Market/Mines/Mine", 3);
        // Land and water mines both use the name Mine under different parents: Mine1 to Mine3, and
        // Mine1 to Mine2.
        shop.listwoterMine = Items("Market/WaterMines/Mine", 2);

        // Board 6 has only its current first value; the ten kits, Kit1 to Kit10, start off.
        shop.kitProperty1 = Now(6, 1);
        shop.listKit = Items("Market/Kits/Kit", 10);
        // BuyKit gets a button but no cost text, and no ShopScript field refers to it.
        Add<Button>("BuyKit", canvas);

        // The no-ads cost transform stays local; ShopScript receives the Text component on it.
        shop.aDSButtonBy = Buy("BuyNoADS", out Transform noAdsCost);
        shop.textCostNoADS = noAdsCost.GetComponent<Text>();
        shop.aDSLivel = T("BuyNoADS/Livel");
        shop.aDSNewLight = Obj("BuyNoADS/NewLight", canvas);

        shop.panelAddMoney = Obj("PanelNoMoney", canvas).Off();
        shop.zagolovokAddMoney = T("PanelNoMoney/Zagolovok");
        shop.massageAddMoney = T("PanelNoMoney/Massage");
        // The pay button's Text child was already created in the canvas loop above.
        shop.ButtonBuy = Add<Button>("PanelNoMoney/ButtonPay", canvas).transform;
        shop.panelBuyMoney = Obj("PanelBuyMoney", canvas).Off();
        // Four price labels; PurchaseManager likewise registers four consumable money products.
        shop.textCost5000 = T("PanelBuyMoney/Group/Cost5000");
        shop.textCost10000 = T("PanelBuyMoney/Group/Cost10000");
        shop.textCost15000 = T("PanelBuyMoney/Group/Cost15000");
        shop.textCost50000 = T("PanelBuyMoney/Group/Cost50000");
        shop.errorColor = Color.red;
        // new Color(0, 1, 0) is pure green with alpha 1.
        shop.addMoneyColor = new Color(0, 1, 0);
    }
}
