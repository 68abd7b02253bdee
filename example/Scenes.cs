/*
 * Creates both scenes' objects in the order the game's scripts expect, wires the fields that point
 * across objects and the button listeners, and registers two row prefabs with the host. Build
 * makes the main scene first, because the city stores its world and canvas into the GameManager it
 * returns, and hands back the touch area that Commands drives. Panels start inactive so that the
 * game itself shows them, and the store's purchase buttons come from the string literals in the
 * pay panel's Init method.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Common.Project;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the main scene and the city scene as the game's scene files would hold them: the
    /// objects the code finds by name, the fields that point across objects, the panels that start
    /// hidden and the inspector values. Every other public field is filled by the engine stand-in
    /// with a blank child named after the field.
    /// </summary>
    public static class Scenes
    {
        const string kPackageVersion = "1.1.0.0";
        // Half the screen height in world units: the map bounds of the touch controllers assume it.
        const float kCameraSize = 4.8f;

        /// <summary>
        /// Builds both scenes before the first frame and returns the city's touch area (the object
        /// holding the touch controller).
        /// </summary>
        public static GameObject Build(Options options)
        {
            // BuildCity writes the city's world and canvas into this GameManager.
            GameManager game = BuildMain(options);
            return BuildCity(options, game);
        }

        static GameManager BuildMain(Options options)
        {
            // The mask listens from its Awake, so it comes before PreLoad, whose Awake sends the
            // "FirstUpdate" events; PreLoad comes before GameManager, which needs the tables.
            Make<FirstUpdateMaskController>("FirstUpdateMask", null);
            Make<PreLoad>("PreLoad", null);

            ShortConnectManager connect = Make<ShortConnectManager>("ShortConnectManager", null);
            // The server address and port come straight from the options.
            connect.Ip = options.Server;
            connect.Port = options.Port;

            // The version manager gets a fixed channel, package version and publish type, the
            // bundled local version resource, and a version URL under the web base.
            VersionManager version = Make<VersionManager>("VersionManager", null);
            version.Channel = EChannelType.AndroidWantgame;
            version.PackageVersionString = kPackageVersion;
            version.PublishType = EPublishType.PublishRelease;
            version.LocalVersionFile = Resources.Load<TextAsset>("local_version");
            version.VersionURL = options.Web + "/version";

            GameConfigManager config = Make<GameConfigManager>("GameConfigManager", null);
            config.ConfigURL = options.Web + "/config";

            // The pay plug-in answers by name to this object.
            Make<AndroidAdapter>("AndroidAdapter", null);

            // Both row prefabs are root objects of their own.
            BuildBusinessPrefab();

            // GameManager filters the taps of everything under the main canvas.
            GameObject canvas = Make("MainCanvas", null);
            // GameManager and MainCanvasController share the canvas object, so the path MainCanvas
            // reaches both.
            GameManager game = canvas.AddComponent<GameManager>();
            MainCanvasController main = canvas.AddComponent<MainCanvasController>();

            main.CashText = Make<Text>("CashText", canvas);
            main.AvatarImage = Make<Image>("AvatarImage", canvas);
            // The avatar image also carries a Button that opens the player-name panel.
            main.AvatarImage.gameObject.AddComponent<Button>().onClick.AddListener(main.OnOpenPlayerName);
            main.PlayerName = Make<Text>("PlayerName", canvas);
            Button levelUp = MakeButton("SwitchLevelUp", canvas, game.OnSwitchLevelUp);
            // The level-up label component sits on the button's own object.
            game.SwitchLevelUp = levelUp.gameObject.AddComponent<Common.UI.LocalizationText>();
            game.Container = Make("BusinessContainer", canvas);
            Button menuButton = MakeButton("MenuButton", canvas, game.OnMenu);
            MakeButton("StoreButton", canvas, game.OnStore);
            game.CWButton = MakeButton("CWButton", canvas, game.OnCW).gameObject;
            main.IdleButton = MakeButton("IdleButton", canvas, main.StartIdleMode).gameObject;
            // Children of a hidden panel are inactive in the hierarchy, so EndIdleButton is
            // refused until the idle panel is shown.
            main.IdlePanel = Hidden("IdlePanel", canvas);
            MakeButton("EndIdleButton", main.IdlePanel, main.EndIdleMode);

            // Several objects are named StoreButton or CloseButton; paths such as
            // MainCanvas/GameMenu/CloseButton tell them apart.
            GameMenuController menu = Hidden("GameMenu", canvas).AddComponent<GameMenuController>();
            game.GameMenu = menu.gameObject;
            MakeButton("UnlockButton", menu.gameObject, menu.OnUnlock);
            Button managerButton = MakeButton("ManagerButton", menu.gameObject, menu.OnManager);
            MakeButton("UpgradeButton", menu.gameObject, menu.OnUpgrade);
            MakeButton("InvestorButton", menu.gameObject, menu.OnInvestor);
            MakeButton("StoreButton", menu.gameObject, menu.OnStore);
            menu.TRedeemButton = MakeButton("RedeemButton", menu.gameObject, menu.OnRedeem).gameObject;
            MakeButton("CloseButton", menu.gameObject, menu.OnClose);

            UnlockCanvasController unlocks = Hidden("UnlockPanel", canvas).AddComponent<UnlockCanvasController>();
            MakeButton("CloseButton", unlocks.gameObject, unlocks.OnClose);
            menu.TUnlock = unlocks.gameObject;

            ManagerCanvasController managers = Hidden("ManagerPanel", canvas).AddComponent<ManagerCanvasController>();
            managers.TMask = Make<ScrollRect>("TMask", managers.gameObject).gameObject;
            managers.TContainer = Make("ManagerContainer", managers.TMask);
            MakeButton("CloseButton", managers.gameObject, managers.OnClose);
            menu.TManager = managers.gameObject;

            UpgradeController upgrades = Hidden("UpgradePanel", canvas).AddComponent<UpgradeController>();
            MakeButton("CloseButton", upgrades.gameObject, upgrades.OnClose);
            menu.TUpgrade = upgrades.gameObject;

            AngelCanvasController angels = Hidden("InvestmentPanel", canvas).AddComponent<AngelCanvasController>();
            angels.TGainButton = MakeButton("TGainButton", angels.gameObject, angels.RestartForAngel);
            MakeButton("CloseButton", angels.gameObject, angels.OnClose);
            menu.TInvestor = angels.gameObject;
            game.InvestmentPanel = angels.gameObject;

            GameObject store = Hidden("StorePanel", canvas);
            AndroidPayPanelController pay = Hidden("AndroidPayPanel", store).AddComponent<AndroidPayPanelController>();
            // One buy button per product key, named from the text after the key's last dot: a key
            // ending in ".60" makes Buy60.
            foreach (string key in PayKeys())
            {
                // Each listener keeps its own copy of the key.
                string product = key;
                MakeButton("Buy" + key.Substring(key.LastIndexOf('.') + 1), store, delegate
                {
                    // Shows the nested pay panel before initialising it with the product; the
                    // store must already be shown for these buttons to pass the tap check.
                    pay.gameObject.SetActive(true);
                    pay.Init(product);
                });
            }
            MakeButton("SkipResetButton", store, delegate { ShopManager.GetInstance().BuySkipReset(); });
            MakeButton("JumpOneHourButton", store, delegate { ShopManager.GetInstance().BuyJumpOneHour(); });
            MakeButton("JumpOneDayButton", store, delegate { ShopManager.GetInstance().BuyJumpOneDay(); });
            MakeButton("Jump7DayButton", store, delegate { ShopManager.GetInstance().BuyJump7Day(); });
            MakeButton("CloseButton", store, delegate { store.SetActive(false); });
            MakeButton("WeixinPayButton", pay.gameObject, pay.OnWeixinPay);
            MakeButton("AliPayButton", pay.gameObject, pay.OnAliPay);
            MakeButton("CloseButton", pay.gameObject, pay.OnClose);
            menu.TStore = store;
            // The menu and the GameManager hold the same store panel.
            game.TStore = store;

            PlayerNamePanelController profile = Hidden("PlayerNamePanel", canvas).AddComponent<PlayerNamePanelController>();
            profile.BindingButton = MakeButton("BindingButton", profile.gameObject, profile.OnBinding);
            // Switches are buttons whose clicks drive a SwitchController, as MakeSwitch wires
            // them.
            profile.MusicSwitch = MakeSwitch("MusicSwitch", profile.gameObject);
            profile.AudioSwitch = MakeSwitch("AudioSwitch", profile.gameObject);
            MakeButton("SubmitButton", profile.gameObject, profile.OnSubmit);
            MakeButton("CloseButton", profile.gameObject, delegate { profile.gameObject.SetActive(false); });
            // Nested in the profile panel, so it takes taps only while both panels are shown.
            BindingAccountPanelController binding = Hidden("BindingAccountPanel", profile.gameObject).AddComponent<BindingAccountPanelController>();
            MakeButton("SubmitButton", binding.gameObject, binding.OnSubmit);
            MakeButton("CloseButton", binding.gameObject, delegate { binding.gameObject.SetActive(false); });
            profile.BindingController = binding;
            main.PlayerNameController = profile;
            game.PlayerNameController = profile.gameObject;

            RedeemCodeManager redeem = Hidden("RedeemPanel", canvas).AddComponent<RedeemCodeManager>();
            menu.TRedeem = redeem.gameObject;
            // The notice image is named here and fetched from the web base.
            redeem.NoticeImageName = "notice.png";
            redeem.NoticeImageDownloadURL = options.Web + "/notice.png";
            MakeButton("RedeemButton", redeem.gameObject, redeem.OnRedeemCode);
            MakeButton("CloseButton", redeem.gameObject, redeem.OnClose);

            // The unlocks a level-up reaches; it hides itself while none waits.
            UnlockShowCanvasController unlockShow = Make<UnlockShowCanvasController>("UnlockShowCanvas", null);
            MakeButton("CloseButton", unlockShow.gameObject, unlockShow.OnClose);

            // The tutorial copies the real menu and manager buttons onto its own canvas.
            GuidCanvasController guide = Make<GuidCanvasController>("GuidCanvas", null);
            guide.TGuidPlane = Hidden("TGuidPlane", guide.gameObject);
            guide.TGuidArrow = Make("TGuidArrow", guide.TGuidPlane);
            guide.TContext = Make<Text>("TContext", guide.TGuidPlane);
            guide.TMenuButton = menuButton;
            guide.TManagerButton = managerButton;
            return game;
        }

        static GameObject BuildCity(Options options, GameManager game)
        {
            // The map holds ColorfulScene: it wakes with the scene (the city's singleton), places
            // itself and hides itself in Start. GameManager.OnCW shows it and the city canvas
            // (ColorfulScene.Show), CWCanvasController.Back hides both again.
            ColorfulScene scene = Make<ColorfulScene>("World", null);
            GameObject world = scene.gameObject;
            // ColorfulScene's World is the object ColorfulScene sits on, with FieldRoot as its
            // child.
            scene.World = world;
            scene.FieldRoot = Make("FieldRoot", world);

            Camera camera = Make<Camera>("SceneCamera", null);
            // Commands.MapPoint reads this size to turn world positions into screen pixels.
            camera.orthographicSize = kCameraSize;

            // The city canvas starts hidden, so every city button and the touch area are refused
            // until it is shown.
            GameObject canvas = Hidden("CWCanvas", null);
            CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
            CWCanvasController cw = canvas.AddComponent<CWCanvasController>();
            cw.World = world;
            // ColorfulScene, GameManager and CWCanvasController all hold the same world and
            // canvas.
            scene.CWUI = canvas;
            game.ColorWorld = world;
            game.CWUI = canvas;

            // The touch area lies under the city's buttons and panels.
            GameObject area = Make("TouchArea", canvas);
            // "scene" picks the controller that Commands feeds with raw touches, the default "cw"
            // the one it feeds with pointer events; both get the same target, canvas scaler and
            // camera.
            if (options.Touch == "scene")
            {
                SceneTouchController touch = area.AddComponent<SceneTouchController>();
                touch.Target = world;
                touch.TouchCanvas = scaler;
                touch.SceneCamera = camera;
            }
            else
            {
                CWTouchController touch = area.AddComponent<CWTouchController>();
                touch.Target = world;
                touch.TouchCanvas = scaler;
                touch.SceneCamera = camera;
            }

            MakeButton("BackButton", canvas, cw.Back);
            MakeButton("LadderButton", canvas, cw.OpenLadder);
            MakeButton("EnemyButton", canvas, cw.OpenEnemy);
            MakeButton("RecordButton", canvas, cw.OpenShortRecordPanel);

            // Each city panel starts hidden and is stored on the city canvas controller; most
            // close through a plain deactivating CloseButton.
            cw.UnlockFieldPanel = Hidden("UnlockFieldPanel", canvas).AddComponent<CWUnlockFieldPanelController>();
            MakeButton("BuyButton", cw.UnlockFieldPanel.gameObject, cw.UnlockFieldPanel.OnBuy);
            MakeCloseButton(cw.UnlockFieldPanel.gameObject);

            cw.StorePanel = Hidden("StorePanel", canvas).AddComponent<CWBuildStorePanelController>();
            // The build store closes through the controller's own method instead.
            MakeButton("CloseButton", cw.StorePanel.gameObject, cw.CloseBuybuildPanel);

            CWUpgradeStorePanelController upgrade = Hidden("UpgradeStorePanel", canvas).AddComponent<CWUpgradeStorePanelController>();
            upgrade.UpgradeButton = MakeButton("UpgradeButton", upgrade.gameObject, upgrade.OnUpgradeStore);
            MakeButton("DestroyButton", upgrade.gameObject, upgrade.OnDestoryStore);
            MakeCloseButton(upgrade.gameObject);
            cw.UpgradeStorePanel = upgrade;

            // The secretary takes taps on itself (through EventTriggerManager).
            cw.SecretaryPanel = Hidden("SecretaryPanel", canvas).AddComponent<CWSecretaryPanelController>();

            cw.LadderPanel = Hidden("LadderPanel", canvas).AddComponent<CWLadderController>();
            MakeCloseButton(cw.LadderPanel.gameObject);

            CWShortPanelController shortPanel = Hidden("ShortPanel", canvas).AddComponent<CWShortPanelController>();
            shortPanel.SliderAngle = Make<Slider>("SliderAngle", shortPanel.gameObject);
            // A "set" on this slider fires OnChangeAngle through onValueChanged.
            shortPanel.SliderAngle.onValueChanged.AddListener(delegate { shortPanel.OnChangeAngle(); });
            shortPanel.ShortButton = MakeButton("ShortButton", shortPanel.gameObject, shortPanel.OnShort);
            MakeCloseButton(shortPanel.gameObject);
            cw.ShortPanel = shortPanel;

            cw.ShortRecordPanel = Hidden("ShortRecordPanel", canvas).AddComponent<CWShortRecordPanelController>();
            MakeCloseButton(cw.ShortRecordPanel.gameObject);

            cw.EnemyPanel = Hidden("EnemyPanel", canvas).AddComponent<CWEnemyPanelController>();
            MakeCloseButton(cw.EnemyPanel.gameObject);
            // The touch area, not the world, is what Commands receives.
            return area;
        }

        // The business row prefab (UI/BusinessControl): the running business's widgets under
        // TBusinessPanel, the unopened business's under TBusinessOpenPanel.
        static void BuildBusinessPrefab()
        {
            // The row is a root object, registered with the host under its resource path once its
            // widgets are wired.
            GameObject row = Make("BusinessControl", null);
            BusinessController b = row.AddComponent<BusinessController>();
            b.TBusinessPanel = Make("TBusinessPanel", row);
            b.TLevel = Make<Text>("TLevel", b.TBusinessPanel);
            b.TProfit = Make<Text>("TProfit", b.TBusinessPanel);
            b.TLevelUpCost = Make<Text>("TLevelUpCost", b.TBusinessPanel);
            b.TTime = Make<Text>("TTime", b.TBusinessPanel);
            b.TProcess = Make<Slider>("TProcess", b.TBusinessPanel);
            b.TProcessImage = Make<Image>("TProcessImage", b.TBusinessPanel);
            b.TStartButton = Make<Button>("TStartButton", b.TBusinessPanel);
            b.TCanLevelUp = Make<Text>("TCanLevelUp", b.TBusinessPanel);
            b.TLevelUpButton = Make<Button>("TLevelUpButton", b.TBusinessPanel);
            b.TBusinessOpenPanel = Make("TBusinessOpenPanel", row);
            b.TBusinessOpenButton = Make<Button>("TBusinessOpenButton", b.TBusinessOpenPanel);
            b.TUnopenBusinessName = Make<Text>("TUnopenBusinessName", b.TBusinessOpenPanel);
            b.TunopenBusinessCost = Make<Text>("TunopenBusinessCost", b.TBusinessOpenPanel);
            // The row's three buttons start the business, level it up and open it.
            b.TStartButton.onClick.AddListener(b.StartBusiness);
            b.TLevelUpButton.onClick.AddListener(b.UpLevel);
            b.TBusinessOpenButton.onClick.AddListener(b.OpenBusiness);
            Host.SetPrefab("UI/BusinessControl", row);

            // The manager row prefab (UI/ManagerItem): its buy button buys.
            GameObject item = Make("ManagerItem", null);
            ManagerItemController m = item.AddComponent<ManagerItemController>();
            m.TBuyButton = Make<Button>("TBuyButton", item);
            m.TBuyButton.onClick.AddListener(m.Buy);
            Host.SetPrefab("UI/ManagerItem", item);
        }

        /// <summary>
        /// The product keys the store's buttons pass, as the scene's button events hold them: the
        /// key cases of AndroidPayPanelController.Init (its string literals ending in a count).
        /// </summary>
        public static List<string> PayKeys()
        {
            // Init's method body is read as raw bytes through reflection, and the string constants
            // it loads are collected.
            MethodInfo init = typeof(AndroidPayPanelController).GetMethod("Init");
            byte[] il = init.GetMethodBody().GetILAsByteArray();
            List<string> keys = new List<string>();
            // i + 4 < Length keeps the four token bytes after the opcode inside the array.
            for (int i = 0; i + 4 < il.Length; i++)
            {
                // ldstr with a user-string token (0x70xxxxxx)
                if (il[i] == 0x72 && il[i + 4] == 0x70)
                {
                    // The four bytes after the opcode are the token, resolved to the literal's
                    // text through the module.
                    string text = init.Module.ResolveString(BitConverter.ToInt32(il, i + 1));
                    int dot = text.LastIndexOf('.');
                    // Only literals whose text after the last dot parses as an int are kept, each
                    // once, in order of appearance: "a.b.60" is kept, "a.b" and "a.b.x" are not.
                    if (dot > 0 && int.TryParse(text.Substring(dot + 1), out int count) && !keys.Contains(text))
                    {
                        keys.Add(text);
                    }
                    // Skips the token bytes so they are not read as opcodes.
                    i += 4;
                }
            }
            return keys;
        }

        static GameObject Make(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                // worldPositionStays false leaves the child's local position, rotation and scale
                // as they are instead of adjusting them to keep its world placement.
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        static T Make<T>(string name, GameObject parent) where T : Component
        {
            return Make(name, parent).AddComponent<T>();
        }

        // A panel saved inactive in the scene.
        static GameObject Hidden(string name, GameObject parent)
        {
            GameObject go = Make(name, parent);
            // Deactivated after parenting; children added later are active themselves but inactive
            // in the hierarchy.
            go.SetActive(false);
            return go;
        }

        static Button MakeButton(string name, GameObject parent, UnityAction action)
        {
            Button button = Make<Button>(name, parent);
            button.onClick.AddListener(action);
            return button;
        }

        static void MakeCloseButton(GameObject panel)
        {
            // Each listener captures its own panel, so a close button hides only the panel it sits
            // in.
            MakeButton("CloseButton", panel, delegate { panel.SetActive(false); });
        }

        static Common.UI.SwitchController MakeSwitch(string name, GameObject parent)
        {
            Button button = Make<Button>(name, parent);
            // The switch sits on the button's object, and its OnClick runs on every click.
            Common.UI.SwitchController switcher = button.gameObject.AddComponent<Common.UI.SwitchController>();
            button.onClick.AddListener(switcher.OnClick);
            return switcher;
        }
    }
}
