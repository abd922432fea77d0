// Магазин (сцена 2), магазин приложений (PurchaseManager), ролик за монеты (сцена 3), демо (сцена 4).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shop tests use scene 2, whose MainCamera carries ShopScript and PurchaseManager.
/// </summary>
public class ShopTests
{
    static ShopScript Shop => Game.Get<ShopScript>("MainCamera");
    /// <summary>
    /// delta_money is subtracted from every stored balance, so the spendable amount is the
    /// difference, not money itself.
    /// </summary>
    static int Money => PlayerPrefs.GetInt("money") - PlayerPrefs.GetInt("delta_money"); // настоящие монеты
    static string Mesh(string path) => Game.Get<TextMesh>(path).text;
    static bool Active(string path) => Game.Obj(path).activeSelf;
    static bool Interactable(string path) => Game.Get<Button>(path).interactable;

    [Fact]
    public void ShopShowsLevelsAndPricesFromPrefs()
    {
        // 7500 minus 500 gives 7000 shown; zenitka and cannon boards show their level plus one,
        // the other boards the level as stored.
        Game.Load(2, ("Zenitka", 1), ("Raketnica", 2), ("mine", 1), ("kit", 2), ("money", 7500), ("delta_money", 500));
        Game.Frames(1);
        Assert.Equal("Уровень 2", Mesh("Market/Angar/Tablo_01_tek/Livel"));
        Assert.Equal("Да", Mesh("Market/Angar/Tablo_01/Value2")); // трассеры на следующем уровне
        Assert.Equal("4500", Game.Text("Canvas/BuyZenitka/Cost"));
        Assert.Equal("8000", Game.Text("Canvas/BuyRaketnica/Cost"));
        Assert.True(Active("Market/Raketnica/Racet4"));
        Assert.Equal("Уровень 1", Mesh("Market/Angar/Tablo_05_tek/Livel"));
        Assert.Equal("3000", Game.Text("Canvas/BuyMine/Cost"));
        Assert.Equal("Уровень 0", Mesh("Market/Angar/Tablo_04_tek/Livel"));
        Assert.Equal("4000", Game.Text("Canvas/BuyAutoZenitka/Cost"));
        Assert.True(Active("Market/Kits/Kit2"));
        Assert.False(Active("Market/Kits/Kit3"));
        Assert.Equal("7000", Game.Text("Canvas/ValueMoney")); // money - delta_money
        Assert.Equal("Отключить Рекламу", Game.Text("Canvas/BuyNoADS/Livel"));
        // With no store prices loaded, the price text is empty, yet the button stays enabled.
        Assert.Equal("", Game.Text("Canvas/BuyNoADS/Cost")); // цена от магазина: пустая
        Assert.True(Interactable("Canvas/BuyNoADS"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShopInEnglishShowsMaxLevelsAndStorePrices()
    {
        // lang 1 switches the labels to English; these levels are each gun's maximum, so every
        // board shows "----", a disabled button and no new-item light.
        Game.Load(2, ("lang", 1), ("Zenitka", 3), ("Pushka", 2), ("Raketnica", 3), ("AutoZenitka", 2), ("mine", 3));
        Game.Frames(1);
        Assert.Equal("EXIT", Mesh("Strelka_exit_4"));
        Assert.Equal("Level 4", Mesh("Market/Angar/Tablo_01_tek/Livel"));
        foreach (var (buy, board) in new[] { ("BuyZenitka", 1), ("BuyPushka", 2), ("BuyRaketnica", 3), ("BuyAutoZenitka", 4), ("BuyMine", 5) })
        {
            Assert.Equal("----", Game.Text($"Canvas/{buy}/Cost"));
            Assert.False(Interactable("Canvas/" + buy), buy);
            Assert.False(Active($"Market/Angar/Tablo_0{board}/NewLight"), buy);
        }
        Assert.True(Active("Market/WaterMines/Mine2"));
        // With store prices empty, each pack text is just the prefix "for ".
        Shop.OpenAddMoney(false);
        Shop.OpenPanelBuyMoney();
        Assert.False(Active("Canvas/PanelNoMoney"));
        Assert.True(Active("Canvas/PanelBuyMoney"));
        foreach (string c in new[] { "Cost5000", "Cost10000", "Cost15000", "Cost50000" })
            Assert.Equal("for ", Game.Text("Canvas/PanelBuyMoney/Group/" + c));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EachBuyUpAsksAndUpAnswerBuysWithEnoughCoins()
    {
        // 21000 minus 1000 leaves 20000; the six purchases cost 18500 in total, which leaves 1500.
        Game.Load(2, ("money", 21000), ("delta_money", 1000));
        Game.Frames(1);
        int money = 20000;
        var buys = new (Action up, string question, string key, int level, int cost, string shown)[]
        {
            (Shop.ZenitkaBuyUp, "Повысить уровень зенитки?", "Zenitka", 1, 3000, "Уровень 2"),
            (Shop.PushkaBuyUp, "Повысить уровень пушки?", "Pushka", 1, 3000, "Уровень 2"),
            (Shop.RaketnicaBuyUp, "Повысить уровень ракетной установки?", "Raketnica", 1, 3000, "Уровень 1"),
            (Shop.ZenitkaAutoBuyUp, "Повысить уровень автоматической зенитки?", "AutoZenitka", 1, 4000, "Уровень 1"),
            (Shop.MineBuyUp, "Повысить уровень минных полей?", "mine", 1, 3000, "Уровень 1"),
            (Shop.KitBuyUp, "купить 5 аптечек?", "kit", 5, 2500, "5"),
        };
        int board = 1;
        foreach (var b in buys)
        {
            // Each upgrade only opens the confirmation window, and UpAnswer is what spends the
            // coins and raises the level.
            b.up();
            Assert.True(Active("Canvas/WindAnswer"), b.key);
            Assert.Equal(b.question, Game.Text("Canvas/WindAnswer/Text"));
            Shop.UpAnswer();
            money -= b.cost;
            Assert.False(Active("Canvas/WindAnswer"), b.key);
            Assert.Equal(b.level, PlayerPrefs.GetInt(b.key));
            Assert.Equal(money, Money);
            Assert.Equal(money.ToString(), Game.Text("Canvas/ValueMoney"));
            // The post-increment compares the old board number, so boards 1 to 5 read Livel and
            // board 6, the kits, reads Value1.
            Assert.Equal(b.shown, Mesh($"Market/Angar/Tablo_0{board}_tek/" + (board++ < 6 ? "Livel" : "Value1")));
        }
        Assert.True(Active("Market/Kits/Kit5"));
        Assert.False(Active("Market/Kits/Kit6"));
        Assert.False(Active("Canvas/PanelNoMoney"));
        // сохранено в файл: уровни и монеты
        string[] saved = File.ReadAllLines(Environment.GetEnvironmentVariable("PLAYERPREFS"));
        Assert.Contains("Zenitka=1", saved);
        Assert.Contains("kit=5", saved);
        Assert.Contains("money=" + PlayerPrefs.GetInt("money"), saved);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CloseAnswerKeepsCoinsAndNotEnoughCoinsOpensAddMoney()
    {
        // 2800 minus -100 gives 2900 real coins, just under the 3000 zenitka price.
        Game.Load(2, ("money", 2800), ("delta_money", -100));
        Game.Frames(1);
        Shop.ZenitkaBuyUp();
        // Closing the window buys nothing and opens no other panel.
        Shop.CloseAnswer();
        Assert.False(Active("Canvas/WindAnswer"));
        Assert.False(Active("Canvas/PanelNoMoney"));
        Shop.ZenitkaBuyUp();
        Shop.UpAnswer(); // 2900 < 3000
        Assert.Equal(0, PlayerPrefs.GetInt("Zenitka"));
        Assert.Equal(2900, Money);
        Assert.True(Active("Canvas/PanelNoMoney"));
        Assert.Equal("Не хватает монет", Game.Text("Canvas/PanelNoMoney/Zagolovok"));
        Assert.Equal(Color.red, Game.Get<Text>("Canvas/PanelNoMoney/Zagolovok").color);
        Assert.True(Interactable("Canvas/PanelNoMoney/ButtonPay"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Calls ProcessPurchase directly, as a confirmed store payment; no_ads is non-consumable and
    /// every other id consumable.
    /// </summary>
    static void Paid(string id) => Game.Get<PurchaseManager>("MainCamera")
        .ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(id, id == "no_ads" ? ProductType.NonConsumable : ProductType.Consumable))));

    [Fact]
    public void StoreDeclinesCoinPackAndPaidAnswersAddCoinsOnceAndTurnOffAds()
    {
        Game.Load(2, ("money", 1300), ("delta_money", 300));
        Game.Frames(1);
        // Closing and reopening the shop starts a second visit, so only the newly opened shop
        // reacts to purchases.
        Shop.CloseShop(); // второй визит: покупку слушает только нынешний магазин
        Game.Frames(1);
        Camera.main.GetComponent<DefenderController>().OpenCloseShop();
        Game.Frames(2);
        var pm = Game.Get<PurchaseManager>("MainCamera");
        foreach (string id in new[] { "no_ads", "money_add", "money_add_10000", "money_add_15000", "money_add_50000" })
            Assert.Equal("", pm.CostProduct(id));
        Shop.OpenAddMoney(false);
        Assert.Equal("Добавьте себе монет", Game.Text("Canvas/PanelNoMoney/Zagolovok"));
        Assert.Equal(new Color(0, 1, 0), Game.Get<Text>("Canvas/PanelNoMoney/Zagolovok").color);
        Assert.True(Interactable("Canvas/PanelNoMoney/ButtonPay"));
        Shop.OpenPanelBuyMoney();
        Assert.Equal("за ", Game.Text("Canvas/PanelBuyMoney/Group/Cost5000"));
        Assert.True(Active("Canvas/PanelBuyMoney"));

        int raised = 0;
        Action<PurchaseEventArgs> count = a => raised++;
        PurchaseManager.OnPurchaseConsumable += count;
        // With prices empty the store does not complete the purchase: the event is never raised,
        // the balance stays at 1000 and the panel stays open.
        pm.BuyProduct("money_add"); // магазин: не оплачено
        PurchaseManager.OnPurchaseConsumable -= count;
        Assert.Equal(0, raised);
        Assert.Equal(1000, Money);
        Assert.True(Active("Canvas/PanelBuyMoney"));

        // A paid coin pack adds 5000, closes the pack panel and disables the pay button for the
        // rest of the visit, so a second pack adds nothing.
        Paid("money_add"); // оплачено: +5000
        Assert.Equal(6000, Money);
        Assert.False(Active("Canvas/PanelBuyMoney"));
        Assert.False(Interactable("Canvas/PanelNoMoney/ButtonPay"));
        Paid("money_add"); // второй пакет за визит не добавляется
        Assert.Equal(6000, Money);
        Shop.OpenAddMoney(false);
        Assert.False(Interactable("Canvas/PanelNoMoney/ButtonPay"));

        // Buying no ads stores no_ADS = 1 and shows the button as unavailable.
        Paid("no_ads");
        Assert.Equal(1, PlayerPrefs.GetInt("no_ADS"));
        Assert.Equal("----", Game.Text("Canvas/BuyNoADS/Cost"));
        Assert.False(Interactable("Canvas/BuyNoADS"));
        Assert.False(Active("Canvas/BuyNoADS/NewLight"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TranslateCameraAndCloseShop()
    {
        Game.Load(2);
        Game.Frames(1);
        // Moving to point 3 puts the camera at z = 85.3 facing 90 degrees.
        Shop.TranslateCamera(3);
        Transform cam = Game.Obj("MainCamera").transform;
        Assert.Equal(85.3f, cam.position.z, 3);
        Assert.Equal(90f, cam.eulerAngles.y, 1);
        // CloseShop plays the loading animation at once, and the scene switches to 1 only on the
        // next frame.
        Shop.CloseShop();
        Assert.True(Active("Canvas/PanelLoad"));
        Assert.Equal("LoadScene", Game.Get<Animation>("Canvas/PanelLoad").lastPlayed);
        Assert.Empty(Engine.Errors);
        Game.Frames(1);
        Assert.Equal(1, Engine.SceneIndex);
    }

    [Fact]
    public void JoystickWalksInsideHangarIntoExit()
    {
        Game.Load(2);
        Game.Frames(1);
        Transform cam = Game.Obj("MainCamera").transform;
        CnInputManager.SetAxis("Vertical", -1);
        // The camera walks backwards until the hangar wall stops it at z = 84.
        Game.Frames(200); // назад до стены z = 84
        Assert.Equal(84f, cam.position.z, 3);
        CnInputManager.SetAxis("Vertical", 0);
        CnInputManager.SetAxis("Horizontal", -1);
        // At one degree a frame, 90 frames of full input turn the camera 90 degrees.
        Game.Frames(90); // поворот налево на 90 градусов
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 1);
        Game.Frames(50); // в стену x = -1
        Assert.Equal(-1f, cam.position.x, 3);
        CnInputManager.SetAxis("Vertical", 0);
        CnInputManager.SetAxis("Horizontal", 1);
        Game.Frames(90);
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 1);
        // After 230 frames forward the camera is still in the shop; 30 more reach the Exit
        // trigger.
        Game.Frames(230);
        Assert.Equal(2, Engine.SceneIndex);
        Game.Frames(30); // в триггер "Exit"
        Assert.Equal(1, Engine.SceneIndex);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AdsShowGoesToVideoSceneAndBackToShopWithNoFill()
    {
        Game.Load(2, ("money", 9500), ("delta_money", 500));
        Game.Frames(1);
        // The video scene 3 opens on the next frame; with no ad available, it returns to scene 2 a
        // frame later.
        Shop.ADS_Show();
        Game.Frames(1);
        Assert.Equal(3, Engine.SceneIndex);
        Game.Frames(1); // ролика нет: обратно в магазин
        Assert.Equal(2, Engine.SceneIndex);
        Game.Frames(1);
        // 9500 minus 500 is still 9000, so an ad that never played pays no reward.
        Assert.Equal(9000, Money);
        Assert.Equal("9000", Game.Text("Canvas/ValueMoney"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DemoScenesPlayOnTheirSeconds()
    {
        // демо 1-4: открытие и закрытие чёрной панели (по округлённому времени)
        foreach (var (n, open, close) in new[] { (1, 4, 11), (2, 2, 5), (3, 8, 15), (4, 8, 12) })
        {
            // DemoNumber is static and outlives a scene load, so it is set before each Load and
            // put back to 1 at the end.
            Scenes.DemoNumber = n;
            Game.Load(4);
            var panel = Game.Get<Animation>("Canvas/BlackPanel");
            // At 50 frames a second, (open - 1) * 50 frames stop one second short of the opening;
            // the panel's alpha is 100 until it plays.
            Game.Frames((open - 1) * 50);
            Assert.Null(panel.lastPlayed);
            Assert.Equal(100f, Game.Get<Image>("Canvas/BlackPanel").color.a);
            Game.Frames(50);
            Assert.Equal("OpenScen", panel.lastPlayed);
            Game.Frames((close - open - 1) * 50);
            Assert.Equal("OpenScen", panel.lastPlayed);
            Game.Frames(50);
            Assert.Equal("CloseScen", panel.lastPlayed);
            Assert.Empty(Engine.Errors);
        }
        // демо 5: куб на 2-й секунде, логотип на 3-й, закрытие логотипа на 6-й
        Scenes.DemoNumber = 5;
        Game.Load(4);
        var logo = Game.Get<Animation>("Canvas/Logo");
        Game.Frames(50);
        Assert.False(Active("Cube"));
        Game.Frames(50);
        Assert.True(Active("Cube"));
        Assert.Null(logo.lastPlayed);
        Game.Frames(50);
        Assert.Equal("OpenLogo", logo.lastPlayed);
        Game.Frames(100);
        Assert.Equal("OpenLogo", logo.lastPlayed);
        Game.Frames(50);
        Assert.Equal("CloseLogo", logo.lastPlayed);
        Assert.Null(Game.Get<Animation>("Canvas/BlackPanel").lastPlayed);
        // In demo 5 the black panel never animates and its alpha is 1, not 100.
        Assert.Equal(1f, Game.Get<Image>("Canvas/BlackPanel").color.a);
        Assert.Empty(Engine.Errors);
        Scenes.DemoNumber = 1;
    }

    [Fact]
    public void DemoShipAndBomberShotsExplodeOnTheBody()
    {
        Scenes.DemoNumber = 1;
        Game.Load(4);
        Transform body = Game.Obj("MyBody").transform;
        var hits = new List<string>();
        var effects = new HashSet<GameObject>();
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // 1600 frames is 32 seconds of demo 1, in which the ships and bombers fire at MyBody.
            for (int f = 0; f < 1600; f++)
            {
                // Bullets within 10 units of the body are noted before the frame, so those
                // destroyed during it can be told apart from bullets that flew past.
                var near = Engine.Roots.Where(o => (o.tag == "shipBullet" || o.tag == "airBullet")
                    && Vector3.Distance(o.transform.position, body.position) < 10).ToList();
                Game.Frames(1);
                // A destroyed GameObject compares equal to null under Unity's equality, so these
                // are the bullets the body took.
                hits.AddRange(near.Where(o => o == null).Select(o => o.tag)); // уничтожены телом
                foreach (GameObject e in Engine.Roots.Where(o => o.name == "SoundBomb(Clone)" || o.name == "Explosion(Clone)"))
                {
                    // Each explosion and sound must appear within 5 units of the body at full
                    // volume; the set counts each object once across frames.
                    Assert.True(Vector3.Distance(e.transform.position, body.position) < 5);
                    Assert.Equal(1f, e.GetComponent<AudioSource>()?.volume ?? 1f);
                    effects.Add(e);
                }
            }
        }
        finally { Console.SetOut(console); }
        Assert.Contains("shipBullet", hits);
        Assert.Contains("airBullet", hits);
        // Every hit produces exactly two effects, an explosion and a sound.
        Assert.Equal(2 * hits.Count, effects.Count); // взрыв и звук на каждый снаряд
        Assert.Contains("Target", log.ToString().Split('\n').Select(l => l.Trim()));
        Assert.Empty(Engine.Errors);
    }
}
