// The gameplay scene (build 1): GameManager's menus and the level itself (HUD, robot, jet, level models, traffic, cutscenes, tutorial), with its truck and submarine variants.
using SWS;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Per level model: type (1 shooting, 2 rescue, 3 both, 0 none), objective, enemies on the ground, enemies in the air.</summary>
        public static readonly (int type, string objective, int ground, int flying)[] Levels =
        {
            (2, "A car hit a man on the road. Take him to the hospital.", 0, 0),
            (3, "Shoot down the enemy jets, then rescue the pilot.", 0, 2),
            (3, "Clear the sky of enemy jets and rescue the survivor.", 0, 3),
            (3, "Criminals raided the police station. Stop them and rescue the civilian.", 2, 0),
            (2, "Rescue the injured worker from the bridge.", 0, 0),
            (1, "Destroy the criminals on the ground and in the air.", 2, 2),
            (2, "Rescue the driver from the crash.", 0, 0),
            (2, "Rescue the man from the fire.", 0, 0),
            (1, "Stop the gang in the harbour.", 3, 0),
            (2, "Rescue the woman from the rooftop.", 0, 0),
            (0, "Learn to walk and fly.", 0, 0),
            (2, "Rescue the boy from the river.", 0, 0),
            (2, "Rescue the worker from the tower.", 0, 0),
            (2, "Rescue the hiker from the hills.", 0, 0),
            (2, "Rescue both people from the collapsed house.", 0, 0),
            (2, "Rescue both people from the burning car.", 0, 0),
            (1, "Contract: beat the robot gang, wave after wave.", 3, 0),
            (1, "Contract: hold off the waves of criminals.", 3, 0),
        };

        /// <summary>PersonSwitchingHandler's field prefix for each level it switches persons on.</summary>
        static readonly (int level, string prefix)[] Persons =
        {
            (9, "level1"), (1, "level2"), (4, "level3"), (6, "level4"), (2, "level5"), (7, "level6"), (11, "level8"),
            (12, "level9"), (13, "level13"), (14, "level14"), (15, "level15"),
        };

        /// <summary>The Level1 scene; the variants start their level at once, as that scene opened for the truck or the submarine would.</summary>
        static void Level1(string variant)
        {
            if (variant != null) GameConstants.PlayLevel = true;
            SoundManagerObject().mm.playOnAwake = true;

            // Prefabs: assets, kept out of the scene under an inactive holder.
            GameObject prefabs = Obj("[Prefabs]", null, false);
            GameObject bullet = Projectile(prefabs, "Bullet", 3, 80, 120, 50);
            GameObject rocket = Projectile(prefabs, "Rocket", 5, 40, 100, 100);
            GameObject shell = Obj("EmptyShell", prefabs);
            Add<DeadTime>(shell, d => d.LifeTime = 1);
            GameObject impact = Obj("ImpactEffect", prefabs);
            Add<DeadTime>(impact, d => d.LifeTime = 1);
            GameObject missile = Obj("Missile", prefabs);
            Add<HomingMissile_Launcher>(missile);
            GameObject explosion = Obj("Explosion", prefabs);
            Add<Explosion>(explosion, e => { e.Force = 500; e.Radius = 30; e.Sounds = new[] { new AudioClip("explosion1"), new AudioClip("explosion2") }; });
            Add<DeadTime>(explosion);
            GameObject debris = Obj("Debris", prefabs);
            Add<Rigidbody>(debris);
            Box(debris, 1);
            GameObject wreck = Obj("JetWreck", prefabs);
            Add<ExplosionObject>(wreck, e => { e.Prefab = debris; e.Num = 6; e.Scale = 2; e.Force = new Vector3(50, 100, 50); e.Sounds = new[] { new AudioClip("jet_crash") }; });
            Add<DeadTime>(wreck);

            var gm = Add<GameManager>(Obj("GameManager"));
            MainMenuUi(gm, out StoreHandler store);
            GameObject loading = Obj("Loading");
            Add<LoadingHandler>(loading, l => { l.LoadingLayer = Add<Image>(Obj("LoadingLayer", loading)); l.alphaDecreaseAmount = 0.05f; });

            // The HUD.
            GameObject hud = gm.gpUiManager = Obj("GameplayUI", null, false);
            var ui = Add<GpUiManager>(hud);
            Add<GameUI>(hud);
            ui.robotControls = gm.robotControls = Obj("RobotControls", hud, false);
            ui.jetControls = gm.jetControls = Obj("JetControls", hud, false);
            GameObject controls = Obj("Controls", hud, false);
            Button("PauseButton", controls, ui);
            ui.flySprite = new Sprite("fly");
            ui.landSprite = new Sprite("land");
            ui.flyButton = Button("FlyButton", ui.robotControls, ui);
            Add<Image>(ui.flyButton, i => i.sprite = ui.flySprite);
            ui.weaponButtons = Obj("WeaponButtons", ui.robotControls, false);
            Button("FireButton", ui.weaponButtons, ui);
            Button("EquipWeaponButton", ui.weaponButtons, ui);
            ui.rocketLauncherButton = Button("RocketButton", ui.robotControls, ui, false);
            ui.pickUpButton = Button("PickUpButton", ui.robotControls, ui, false);
            Button("SwitchToJetButton", ui.robotControls, ui);
            Button("SwitchToRobotButton", ui.jetControls, ui);
            ui.enemyBar = Obj("EnemyBar", hud, false);
            ui.enemyBarText = Add<Text>(Obj("EnemyBarText", ui.enemyBar));
            ui.healthBar = Add<Image>(Obj("HealthBar", hud));
            GameObject cityMap = gm.cityMap = Obj("CityMap", hud, false);
            GameObject jetMap = gm.jetMap = Obj("JetMap", hud, false);
            var miniMap = Add<bl_MiniMap>(jetMap);
            ui.objectiveDialogue = Obj("ObjectiveDialogue", hud, false);
            Add<ObjectiveDialogueHandler>(ui.objectiveDialogue, o =>
            {
                o.objectiveTextField = Add<Text>(Obj("ObjectiveText", ui.objectiveDialogue));
                o.commoncontrols = new[] { controls, cityMap };
                o.jetmap = jetMap;
                o.citymap = cityMap;
            });
            ui.pauseDialogue = Obj("PauseDialogue", hud, false);
            Add<PauseHandler>(ui.pauseDialogue, p => p.jetmap = jetMap);
            ui.levelCompleteDialogue = Obj("LevelCompleteDialogue", hud, false);
            Add<LevelEndHandler>(ui.levelCompleteDialogue);
            ui.levelFailDialogue = Obj("LevelFailDialogue", hud, false);
            Add<LevelEndHandler>(ui.levelFailDialogue);
            store.doubleTimeButtonLevelFail = Button("FailDoubleTimeButton", ui.levelFailDialogue, store);
            store.doubleHealthButtonLevelFail = Button("FailDoubleHealthButton", ui.levelFailDialogue, store);
            Image black = Add<Image>(Obj("BlackScreen", hud, false), i => i.color = new Color(0, 0, 0, 0));
            var joystick = Add<CnControls.SimpleJoystick>(Obj("Joystick", hud));
            Add<Gameplay_Script_Handler>(Obj("GameplayScriptHandler", null, true, "GSH"), g => g.gpUiManager = ui);

            // The player: the jet (child 0) and the robot (child 1), and the two transformations.
            GameObject character = gm.character = Obj("Character");
            GameObject jetParent = Obj("JetParent", character, false);
            Add<FlightView>(jetParent);
            GameObject jet = Jet(jetParent, ui, bullet, rocket, wreck);
            GameObject jetCam = Obj("JetCamera", jetParent);
            Add<Camera>(jetCam);
            Add<PostProcessingBehaviour>(jetCam);
            Add<SmoothFollow>(jetCam, s => s.enabled = false);
            Add<ShakeCamera>(jetCam);
            GameObject robot = Obj("Robot", character, false, "Player");
            Box(robot, 2);
            Add<HeroCtrl>(robot);
            Add<HeroCamera>(robot);
            Add<Animator>(robot);
            var hero = Add<HeroControllerExtension>(robot);
            GameObject robotCam = gm.mainCam = Obj("RobotCamera", character, false);
            Add<Camera>(robotCam);
            var shake = Add<ShakeCamera>(robotCam);

            GameObject gpmObject = gm.gpManager = Obj("GamePlayManager", null, false);
            var gpm = Add<GamePlayManager>(gpmObject);
            gpm.myPlayer = robot;
            gpm.playerCam = robotCam;
            gpm.gpUiManager = ui;
            gpm.miniGunFireHandler = MiniGun(robot, "MiniGunLeft", -0.6f, true, shell, impact, shake);
            gpm.miniGunFireHandler2 = MiniGun(robot, "MiniGunRight", 0.6f, false, shell, impact, shake);
            GameObject launcher = Obj("RocketLauncher", robot, false);
            gpm.rocketLauncherHandler = Add<LauncherMechanics_Handler>(launcher, l => { l.missile = missile; l.launchPoint = launcher.transform; });
            hero.weapons = new[] { gpm.miniGunFireHandler.gameObject, gpm.miniGunFireHandler2.gameObject, launcher };
            gpm.dustParticles = Obj("DustParticles", robot, false);
            gpm.jet = jet;
            gpm.jetcam = jetCam;
            gpm.jetParent = jetParent;
            gpm.robotToJet = Transformation(character, "RobotToJet", "TransferToJet");
            gpm.jetToRobot = Transformation(character, "JetToRobot", "TransferToRobot");
            gpm._playerTransformAfterTransformation = Obj("RobotDropPoint", character, new Vector3(0, 0, 30)).transform;
            gpm.timeToTransform = 1;
            gpm.jetControls = ui.jetControls;
            gpm.jetButton = gm.convertToJetButton = Button("JetButton", ui.robotControls, gpm);
            Add<Animator>(gpm.jetButton, a => a.enabled = false);
            // On the submarine level the robot button sits on the HUD, shown when the submarine surfaces.
            gpm.robotButton = gm.convertToRobotButton = Button("RobotButton", variant == "Submarine" ? hud : ui.jetControls, gpm, variant != "Submarine");
            gpm.boostButton = Button("BoostButton", ui.jetControls, ui);
            var pilot = jet.GetComponent<PlayerController>();
            foreach (string name in new[] { "BulletButton", "JetRocketButton", "SwitchCameraButton" }) Button(name, ui.jetControls, pilot);
            gpm.robotConversionSound = Sound(gpmObject, "robot_conversion");
            gpm.boostSound = Sound(gpmObject, "boost");
            gpm.GP_sound = Sound(gpmObject, "gameplay_ambience", true, true).gameObject;
            gpm.LevelCompleteSound = Sound(gpmObject, "level_complete_jingle", false, true).gameObject;
            gpm.LevelCompleteSound.SetActive(false);
            gpm.LevelFailSound = Sound(gpmObject, "level_fail_jingle", false, true).gameObject;
            gpm.LevelFailSound.SetActive(false);
            gpm.map = jetMap;
            gpm._miniMap = miniMap;
            gpm._GameManager = gm;
            gpm.robotBodyTexture = new Texture[4];
            gpm.robotHatTexture = new Texture[4];
            for (int i = 0; i < 4; i++)
            {
                gpm.robotBodyTexture[i] = Texture($"robot{i}_body");
                gpm.robotHatTexture[i] = Texture($"robot{i}_hat");
            }
            var persons = gpm.personSwitchingHandler = Add<PersonSwitchingHandler>(gpmObject);
            Fill(gpm, gpmObject);
            Add<SkinnedMeshRenderer>(robot, r => r.sharedMaterials = new[] { gpm.robotHat, gpm.robotBody });
            Add<SkinnedMeshRenderer>(jet.transform.GetChild(7).gameObject, r => r.sharedMaterials = new[] { gpm.wings });
            foreach (GameObject model in new[] { gpm.robotToJet, gpm.jetToRobot }) Add<SkinnedMeshRenderer>(model, r => r.sharedMaterials = new[] { gpm.transformationMat });

            // The level handler, whose children are the level models in level order.
            GameObject handlerObject = gm.levelHandler = Obj("LevelHandler", null, false);
            var zee = gpm.levelHandler = Add<ZeeLevelHandler>(handlerObject);
            var levels = Add<LevelHandler>(handlerObject);
            zee._skyboxes = new[] { new Material("sky_day"), new Material("sky_dusk") };
            levels._TransformButtonsHandler = zee._TransformButtonsHandler = Add<TransformButtonsHandler>(hud);
            levels.jetMap = zee.jetMap = jetMap;
            levels.Controls = zee.Controls = controls;
            levels.GPSound = zee.GPSound = Sound(Obj("GameplayMusic"), "gameplay_music", true);
            levels.TruckGp = zee.TruckGp = new AudioClip("truck_music", 30);
            levels.SubmarineGP = zee.SubmarineGP = new AudioClip("submarine_music", 30);
            levels.MapPreview = zee.MapPreview = Obj("MapPreview", hud, false);
            levels.Truck = zee.Truck = Truck();
            levels.TruckPosition = zee.TruckPosition = Obj("TruckStart", null, new Vector3(100, 0, 0)).transform;
            levels.RCC_Cam = zee.RCC_Cam = Obj("CarCamera", null, false);
            Add<Camera>(levels.RCC_Cam);
            // The submarine and its camera under one parent, as the jet's; on the submarine level they are GamePlayManager's vehicle.
            GameObject subParent = Obj("SubmarineParent");
            levels.Submarine = zee.Submarine = Submarine(subParent, gpm, joystick, hud, variant == "Submarine");
            levels.SubmarinePos = zee.SubmarinePos = Obj("SubmarineStart", null, new Vector3(0, 100, 500)).transform;
            levels.Sub_Camera = zee.Sub_Camera = Obj("SubmarineCamera", subParent, false);
            Add<Camera>(levels.Sub_Camera);
            Add<SmoothFollow>(levels.Sub_Camera);
            Add<ShakeCamera>(levels.Sub_Camera);
            if (variant == "Submarine") (gpm.jet, gpm.jetcam, gpm.jetParent) = (levels.Submarine, levels.Sub_Camera, subParent);
            levels.TruckLevel = zee.TruckLevel = variant == "Truck";
            levels.SubmarinLevel = zee.SubmarinLevel = variant == "Submarine";
            for (int i = 0; i < Levels.Length; i++) LevelModel(handlerObject, i, robot, persons, explosion, black);
            Fill(persons, gpmObject);
            if (variant != null) TruckParking(handlerObject, hud, variant == "Truck");

            // The city, its traffic and the zones the levels use.
            GameObject environment = gm.Environment = Obj("Environment", null, false);
            Box(Obj("Building", environment, new Vector3(200, 50, 300), true, "Scene"), 20);
            Box(Obj("Airport", environment, new Vector3(-200, 0, 300), true, "Airport"), 50);
            GameObject tutorialShow = Obj("TutorialShow", environment, new Vector3(90, 0, 15));
            Box(tutorialShow, 6, true);
            Add<Tutorial_Show_Enabler>(tutorialShow, t => { t.car = levels.Truck; t.transformButton = gpm.jetButton; });
            Box(Obj("InRangeZone", environment, new Vector3(0, 100, 560), true, "InRange"), 40, true);
            GameObject npc = gm.npcManager = Obj("NPCManager", null, false);
            var traffic = Add<TrafficHandler>(npc);
            traffic.trafficCars = new GameObject[6];
            for (int k = 0; k < traffic.trafficCars.Length; k++)
                traffic.trafficCars[k] = Car(npc, "TrafficCar" + k, new Vector3(-100, 0, 50 + 10 * k), new Vector3(100, 0, 50 + 10 * k));
            traffic.civilians = new GameObject[3];
            for (int k = 0; k < traffic.civilians.Length; k++) traffic.civilians[k] = Obj("Civilian" + k, npc, new Vector3(-20 + 10 * k, 0, -20));
            Fill(gm, Obj("MenuExtras"));
        }

        static void MainMenuUi(GameManager gm, out StoreHandler store)
        {
            GameObject canvas = Obj("MenuUI");
            GameObject main = gm.mainMenu = Obj("MainMenu", canvas, false);
            var menu = Add<MainMenuHandler>(main);
            foreach (string name in new[] { "Play", "AboutUs", "Settings", "Store", "MoreGames", "Exit" }) Button(name + "Button", main, menu);
            menu.removeAdsButton = Button("RemoveAdsButton", main, menu);
            menu.aboutUsDialogue = Obj("AboutUsDialogue", canvas, false);
            menu.settingsDialogue = Obj("SettingsDialogue", canvas, false);
            Add<Testing>(Button("SoundTestButton", menu.settingsDialogue, null));
            menu.rateUsDialogue = Obj("RateUsDialogue", canvas, false);
            foreach (GameObject dialogue in new[] { menu.aboutUsDialogue, menu.settingsDialogue, menu.rateUsDialogue })
                Commands.Switches[Button(dialogue.name.Replace("Dialogue", "CloseButton"), dialogue, null)] = dialogue;
            GameObject intro = Obj("MenuIntro", main);
            Add<MainMenuLive>(intro, l =>
            {
                l.robot = Obj("IntroRobot", intro);
                l.converter = Obj("IntroConverter", intro, false);
                l.jet = Obj("IntroJet", intro, false);
                l.robocam = Obj("IntroRobotCamera", intro);
                l.jetcam = Obj("IntroJetCamera", intro, false);
            });

            GameObject storeObject = menu.storeDialogue = Obj("Store", canvas, false);
            store = Add<StoreHandler>(storeObject);
            store.removeAdsButton = Button("StoreRemoveAdsButton", storeObject, store);
            store.doubleTimeButton = Button("DoubleTimeButton", storeObject, store);
            store.doubleStaminaButton = Button("DoubleStaminaButton", storeObject, store);
            store.doubleHealthButton = Button("DoubleHealthButton", storeObject, store);
            Button("StoreBackButton", storeObject, store);

            GameObject selection = menu.levelSelection = Obj("LevelSelection", canvas, false);
            gm.ssDetails = new[] { selection };
            var script = Add<LevelSelectionScript>(selection);
            script.simpleLevels = Obj("SimpleLevels", selection);
            GameObject cards = Obj("LevelCards", script.simpleLevels);
            script.levelCards = cards.transform;
            for (int i = 0; i < GameConstants.TotalLevels; i++)
            {
                GameObject card = Button("Card" + i, cards, script);
                Obj("Lock", card, false);
                Obj("LockShade", card);
                Obj("Price", card);
            }
            GameObject contracts = Obj("ContractLevels", selection);
            for (int i = GameConstants.TotalLevels; i < Levels.Length; i++) Button("Card" + i, contracts, script);
            foreach (string name in new[] { "ContractsButton", "SimpleLevelsButton", "WatchVideoButton", "LockButton", "LevelSelectionBackButton" })
                Button(name, selection, script);
            script.unlockAllButton = Button("UnlockAllLevelsButton", selection, script);
            script.levelSelectionCam = Obj("LevelSelectionCamera", selection);
            script.realLoading = Obj("RealLoading", selection, false);

            GameObject robots = script.robotSelection = Obj("RobotSelection", canvas, false);
            var chooser = Add<RobotSelectionHandler>(robots);
            for (int r = 0; r < 4; r++) Button("Robot" + r, robots, chooser);
            Button("RobotPlayButton", robots, chooser);
        }

        static GameObject Projectile(GameObject prefabs, string name, int lifetime, float speed, float speedMax, float damage)
        {
            GameObject p = Obj(name, prefabs);
            Add<Rigidbody>(p, r => r.useGravity = false);
            Add<SphereCollider>(p);
            Add<MoverBullet>(p, m => { m.Lifetime = lifetime; m.Speed = speed; m.SpeedMax = speedMax; m.SpeedMult = 20; m.Damage = damage; });
            return p;
        }

        /// <summary>The player's jet with the flight kit; child 5/0 is the boost effect and child 9 the end shot.</summary>
        static GameObject Jet(GameObject parent, GpUiManager ui, GameObject bullet, GameObject rocket, GameObject wreck)
        {
            GameObject jet = Obj("Jet", parent);
            Add<Rigidbody>(jet, r => r.useGravity = false);
            Box(jet, 4);
            Add<FlightSystem>(jet, f => f.Speed = 10);
            Add<WeaponController>(jet, w => { w.BulletPrefab = bullet; w.RocketPrefab = rocket; });
            var indicator = Add<ModernIndicator>(jet, m =>
            {
                m.Mode = NavMode.Cockpit;
                m.Crosshair_in = Texture("crosshair");
                m.HlineTexture = Texture("horizon_line");
                m.HlineStepTexture = Texture("horizon_steps");
            });
            Add<Plane_Player>(jet);
            Add<DamageManager>(jet, d => d.Effect = wreck);
            Add<PlayerDead>(jet, p => p.gpUiManager = ui);
            Add<FlightOnHit>(jet, f => { f.SoundOnHit = new[] { new AudioClip("jet_hit") }; f.Damage = 100; });
            Add<WorldRecenter>(jet);
            string[] children = { "JetModel", "CockpitCamera1", "CockpitCamera2", "Trail", "Flare", "Boost", "Engine", "Wings", "Lights", "EndShotCamera" };
            foreach (string name in children) Obj(name, jet, name == "JetModel" || name == "Trail" || name == "Boost" || name == "Wings");
            Add<TrailRenderer>(jet.transform.GetChild(3).gameObject, t => t.time = 0.3f);
            Add<TrailEffectManager>(jet.transform.GetChild(3).gameObject);
            Obj("BoostEffect", jet.transform.GetChild(5).gameObject, false);
            indicator.CockpitCamera = new[] { Add<Camera>(jet.transform.GetChild(1).gameObject), Add<Camera>(jet.transform.GetChild(2).gameObject) };
            return jet;
        }

        static MiniGun_FireScript_Handler MiniGun(GameObject robot, string name, float x, bool gunOne, GameObject shell, GameObject impact, ShakeCamera cam)
        {
            GameObject gun = Obj(name, robot, false);
            gun.transform.localPosition = new Vector3(x, 1, 0.5f);
            Obj("AimEnd", gun).transform.localPosition = new Vector3(0, 0, 100);
            var handler = Add<MiniGun_FireScript_Handler>(gun);
            handler.startPosition = Obj("GunStart", gun).transform;
            handler.miniGun_FrontSideRotator = Obj("Barrel", gun);
            Add<MeshRenderer>(Obj("MuzzleFlash", handler.miniGun_FrontSideRotator));
            handler.bulletTracer = Obj("BulletTracer", gun);
            Add<ParticleSystem>(handler.bulletTracer);
            handler.emptyshells = shell;
            handler.fireParticle = impact;
            handler.cam = cam;
            handler.gunOne = gunOne;
            handler.ParentTransform = gun.transform;
            Fill(handler, gun);
            return handler;
        }

        static GameObject Transformation(GameObject character, string name, string clip)
        {
            GameObject go = Obj(name, character, false);
            Add<Animation>(go, a => a.AddClip(new AnimationClip(clip, 2f), clip));
            return go;
        }

        static GameObject Enemy(GameObject parent, string name, Vector3 at, string tag = "Enemy", bool active = true)
        {
            GameObject enemy = Obj(name, parent, at, active, tag);
            Box(enemy, 3);
            Add<CharacterDamage>(enemy);
            Add<NPCAttack>(enemy, n => n.damage = 10);
            return enemy;
        }

        static void LevelModel(GameObject handler, int i, GameObject robot, PersonSwitchingHandler persons, GameObject explosion, Image black)
        {
            var (type, objective, ground, flying) = Levels[i];
            bool jetLevel = i == 1 || i == 2;
            GameObject level = Obj("LevelModel" + i, handler, false);
            var model = Add<LevelModel>(level);
            model.isShootingLevel = type == 1;
            model.isRescueLevel = type == 2;
            model.isDualLevel = type == 3;
            model.objectiveText = objective;
            model.startPosition = Obj("StartPosition", level, jetLevel ? new Vector3(0, 50, 0) : Vector3.zero).transform;
            Obj("PropA", level, false);
            Obj("PropB", level, false);
            model.criminalCount = ground + flying;
            model.criminalCountOnGround = ground;
            model.criminalCountFlying = flying;
            model.isFlyingLevel = flying > 0 && !jetLevel;

            // A contract level is a robot battle: its enemies stand under an inactive holder and the battle sends out copies, wave after wave.
            bool battle = i >= GameConstants.TotalLevels;
            GameObject criminals = i == 3 ? Obj("RealCriminals", level, false) : battle ? Obj("BattleEnemies", level, false) : level;
            var enemies = new GameObject[ground];
            for (int k = 0; k < ground; k++) enemies[k] = Enemy(criminals, $"Criminal{i}_{k}", new Vector3(-3 + 3 * k, 1, 25 + 5 * k));
            if (battle) Add<RobotBattleHandler>(level, b => b.enemies = enemies);
            if (model.isFlyingLevel)
            {
                model._underWaterEnemies = new GameObject[flying];
                for (int k = 0; k < flying; k++) model._underWaterEnemies[k] = Enemy(level, $"FlyingCriminal{i}_{k}", new Vector3(6 * k, 10, 30), "Flying", false);
            }
            for (int k = 0; jetLevel && k < flying; k++)
            {
                GameObject plane = Obj($"EnemyPlane{i}_{k}", level, new Vector3(0, 50, 200 + 60 * k), true, "Enemy");
                Box(plane, 6);
                Add<Rigidbody>(plane, r => { r.useGravity = false; r.isKinematic = true; });
                Add<DamageManager>(plane, d => d.Effect = explosion);
                Add<EnemyDead>(plane);
                Add<Plane_AI>(plane);
            }
            if (i == 10) Tutorial(level, model, robot, black);
            if (type < 2) return;

            bool cutscene = i == 0 || i == 3;
            GameObject pick = Obj("PickUpPoint" + i, level, new Vector3(20, 0, 0), !cutscene);
            Box(pick, 4, true);
            var pickUp = Add<PickUpHandler>(pick);
            Obj("PickMarker", pick);
            GameObject lying = Obj("LyingPerson" + i, pick);
            Add<SkinnedMeshRenderer>(lying);
            model.pickingPosition = Obj("PickingPosition", pick).transform;
            pickUp.finalSpot = Obj("FinalSpot" + i, level, new Vector3(40, 0, 0), false);
            Box(pickUp.finalSpot, 4, true);
            Add<FinalSpotHandler>(pickUp.finalSpot);
            Obj("FinalMarker", pickUp.finalSpot);
            Add<SkinnedMeshRenderer>(Obj("FinalFlag", pickUp.finalSpot));
            pickUp.mapPoint = Obj("MapPoint" + i, level);
            foreach (var (person, prefix) in Persons)
            {
                if (person != i) continue;
                bool two = i >= 14;
                Field(persons, prefix + "LyingPerson" + (two ? "1" : ""), lying);
                if (two) Field(persons, prefix + "LyingPerson2", Obj("SecondLyingPerson" + i, level, new Vector3(22, 0, 0)));
                Field(persons, prefix + "PersonInHand", Obj("PersonInHand" + i, robot, false));
            }

            if (i == 0) PersonHit(level, pick);
            if (i == 3) Trios(level, pick, criminals, black);
        }

        static void Field(object script, string name, object value) => script.GetType().GetField(name).SetValue(script, value);

        /// <summary>Level 0's opening: a car hits a man crossing the road.</summary>
        static void PersonHit(GameObject level, GameObject pick)
        {
            var hit = Add<PersonHitHandler>(Obj("PersonHit", level));
            hit.walkingPerson = Obj("WalkingPerson", level, new Vector3(-10, 0, 10));
            Add<Animator>(hit.walkingPerson);
            Add<splineMove>(hit.walkingPerson, s => { s.speed = 2; s.waypoints = new[] { hit.walkingPerson.transform, Obj("CrossingEnd", level, new Vector3(10, 0, 10)).transform }; });
            hit.pickingSpot = pick;
            hit.cutSceneCam = Obj("CutsceneCamera0", level);
            Add<Camera>(hit.cutSceneCam);
            hit.trafficCar = Obj("HitCar", level, new Vector3(0, 0, 14));
            hit.wheelAnims = Wheels(hit.trafficCar);
            hit.realInjuredPerson = Obj("InjuredPerson", level, false);
            hit.walkingDelay = 1;
            hit.hitDelay = 3;
        }

        /// <summary>Level 3's opening: the police station shot, the civilian and two pick-up points.</summary>
        static void Trios(GameObject level, GameObject pick, GameObject criminals, Image black)
        {
            var trios = Add<TriosLevelHandler>(Obj("TriosLevelHandler", level));
            trios.cutSceneCam = Obj("CutsceneCamera3", level, false);
            Add<Camera>(trios.cutSceneCam);
            trios.dummyCriminals = Obj("DummyCriminals", level, false);
            for (int k = 0; k < 2; k++)
            {
                GameObject dummy = Obj("DummyCriminal" + k, trios.dummyCriminals, new Vector3(5 * k, 0, 5));
                Add<Animation>(dummy, a => a.AddClip(new AnimationClip("run"), "run"));
                Add<splineMove>(dummy, s => s.waypoints = new[] { dummy.transform, Obj("Escape" + k, level, new Vector3(5 * k, 0, 40)).transform });
            }
            trios.dummyCivilians = Obj("DummyCivilians", level, false);
            Add<Animation>(Obj("DummyCivilian", trios.dummyCivilians), a => a.AddClip(new AnimationClip("GotShot"), "GotShot"));
            trios.pickingPosition1 = pick;
            trios.realCivilian = Obj("RealCivilian", level, false);
            trios.realCriminals = criminals;
            trios.pickingPosition2 = Obj("PickingPosition2", level, new Vector3(-20, 0, 0), false);
            trios.realCivilian2 = Obj("RealCivilian2", level, false);
            trios.delayTime = 9;
            trios.fadeAmount = 0.1f;
            trios.fadeDelay = 0.05f;
            trios.blackImage = black;
        }

        /// <summary>Level 10's tutorial: its hints, its own fly button, the walk point and the final point.</summary>
        static void Tutorial(GameObject level, LevelModel model, GameObject robot, Image black)
        {
            GameObject go = Obj("TutorialHandler", level);
            var t = Add<TutorialHandler>(go);
            t.tutorialTexts = new[] { "Move the joystick to walk to the marker.", "Drag the touch pad to look around.", "Press the fly button to take off.",
                "Drag the touch pad up to rise.", "Push the joystick to fly ahead.", "Fly to the point on the map.", "Press the fly button to land." };
            t.tutorialHeading = Obj("TutorialHeading", go, false);
            t.tutorialTextField = Add<Text>(Obj("TutorialText", t.tutorialHeading));
            t.joyStickButton = Obj("JoystickHint", go, false);
            t.FlyButton = Button("TutorialFlyButton", go, t, false);
            t.touchDetails = new[] { Obj("TouchPadHint", go, false), Obj("TouchPadArrows", go, false) };
            t.pointerToFly = Obj("PointerToFly", go, false);
            t.mapData = Obj("TutorialMapPoint", go, false);
            t.StartPosition = model.startPosition;
            t.myPlayer = robot.transform;
            t.blackImage = black;
            t.fadeAmount = 0.1f;
            t.fadeDelay = 0.05f;
            t.playerPoint = Obj("WalkPoint", level, new Vector3(0, 0, 15));
            t.secondPosition = Obj("FinalPoint", level, new Vector3(0, 20, 60), false);
            foreach (GameObject point in new[] { t.playerPoint, t.secondPosition })
            {
                Box(point, 4, true);
                Add<TutorialWalkPoint>(point, w => { w.tutorialHandler = t; w.isLevelComplete = point == t.secondPosition; });
            }
        }

        static Animation[] Wheels(GameObject car)
        {
            var wheels = new Animation[2];
            for (int w = 0; w < 2; w++) wheels[w] = Add<Animation>(Obj("Wheel" + w, car), a => a.AddClip(new AnimationClip("spin"), "spin"));
            return wheels;
        }

        static GameObject Car(GameObject parent, string name, Vector3 from, Vector3 to)
        {
            GameObject car = Obj(name, parent, from);
            Box(car, 4, true);
            var move = Add<splineMove>(car, s =>
            {
                s.onStart = true;
                s.speed = 8;
                s.waypoints = new[] { Obj(name + "From", parent, from).transform, Obj(name + "To", parent, to).transform };
            });
            Add<TrafficController>(car, t => { t.car = move; t.wheelAnims = Wheels(car); });
            return car;
        }

        /// <summary>The truck, tagged PlayerCar; its Player collider sits two levels below the car controller.</summary>
        static GameObject Truck()
        {
            GameObject truck = Obj("Truck", null, false, "PlayerCar");
            Add<RCC_CarControllerV3>(truck);
            Add<Rigidbody>(truck, r => r.useGravity = false);
            Box(Obj("PlayerCollider", Obj("Body", truck), true, "Player"), 3);
            return truck;
        }

        static GameObject Submarine(GameObject parent, GamePlayManager gpm, CnControls.SimpleJoystick joystick, GameObject hud, bool buttons)
        {
            GameObject sub = Obj("Submarine", parent, false, "Submarine");
            var body = Add<Rigidbody>(sub, r => r.useGravity = false);
            Box(sub, 4);
            var controller = Add<SubmarineController>(sub);
            controller._Shark = Obj("Shark", sub).transform;
            Add<Animator>(controller._Shark.gameObject);
            controller._rocketTransform = Obj("RocketMount", sub).transform;
            controller._rocket = Obj("SubRocket", sub);
            controller._rocketButton = Obj("SubRocketButton", hud);
            Add<Animator>(controller._rocketButton, a => a.enabled = false);
            controller._GamePlayManager = gpm;
            controller.Joystick = joystick;
            controller.Movable = sub;
            controller.Submarine = body;
            controller.totalHealth = new float[Levels.Length];
            for (int i = 0; i < Levels.Length; i++) controller.totalHealth[i] = 100;
            controller.ForwardSpeed = 20;
            controller.BackWardSpeed = 10;
            controller.turnSpeed = 45;
            controller.UpSpeed = 10;
            controller.DownSpeed = 10;
            foreach (string name in new[] { "UpButton", "DownButton", "SubBoostButton" }) Button(name, hud, controller, buttons);
            return sub;
        }

        /// <summary>The parking spot (five markers, then the trigger) and, on the truck level, its timer.</summary>
        static void TruckParking(GameObject handler, GameObject hud, bool timed)
        {
            GameObject parking = Obj("TruckParking", handler);
            Add<LevelModel>(parking);
            for (int k = 0; k < 5; k++) Add<MeshRenderer>(Obj("ParkingMarker" + k, parking, new Vector3(100, 0, 40)));
            GameObject spot = Obj("ParkingSpot", parking, new Vector3(100, 0, 40));
            Box(spot, 4, true);
            Add<ParkedScript>(spot);
            if (!timed) return;
            GameObject timer = Obj("Timer", hud);
            Add<Text>(Obj("TimerText", timer));
            Add<TimerScript>(timer, t => t.TotaltimerValue = 60);
        }
    }
}
