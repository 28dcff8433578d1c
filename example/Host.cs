/*
 * Runs the game scripts without a real engine. The constructor wipes the Engine, registers
 * BuildMap as the builder that Engine.Load calls on each LoadLevel, builds the menu objects and
 * runs a few frames so every behaviour's Awake and Start have run. Command splits a typed line and
 * lets Press check the state and the shown buttons through Click. It then calls the matching
 * script method and runs one frame. Screen reads the same objects back as text. All state lives in
 * Engine.objects and the scripts' static Instance fields, so a new Host replaces the last one.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity engine's part for the scripts in src/: builds the menu and the maps as their
/// scenes would, runs the frames and turns typed commands into the player's presses and shots.
/// </summary>
public class Host {

	/// <summary>
	/// Seconds per frame. Run turns a duration into round(seconds / Step) frames, so "wait 1.5"
	/// runs 75 frames and Run(2.9f) runs 145.
	/// </summary>
	public const float Step = 0.02f;
	/// <summary>
	/// Returned by Command for any line that matches none of the branches in Press.
	/// </summary>
	const string Help = "commands: next, prev, mission N, start, gun next, gun prev, buy, equip, shoot NAME head, shoot NAME body, wait SECONDS, sound on, sound off, quit";

	/// <summary>
	/// Roots of the three screens plus "always", whose children Screen lists on every screen;
	/// Screen picks one of the other three by GameManager's state.
	/// </summary>
	GameObject always, chapterScreen, weaponScreen, missionScreen;

	/// <summary>
	/// Reset comes first so objects and timers from an earlier Host (tests build many) are gone.
	/// SceneBuilder must be set before any LoadLevel. The 0.1 s (5 frames) lets Start run on every
	/// behaviour at the end of the first frame.
	/// </summary>
	public Host(){
		Engine.Reset();
		Engine.SceneBuilder = BuildMap;
		BuildMenu();
		Run(0.1f);
	}

	/// <summary>
	/// An inactive object also hides its children from activeInHierarchy, so their behaviours get
	/// neither Start nor Update until it is shown.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, bool active = true){
		GameObject o = new GameObject(name);
		o.transform.parent = parent?.transform;
		o.SetActive(active);
		return o;
	}
	/// <summary>
	/// Numbers from 1: ("mission # lock", 6) gives "mission 1 lock" to "mission 6 lock", so array
	/// index = number - 1, as Press uses with btnLockedObjs[n - 1].
	/// </summary>
	static GameObject[] Objs(string name, int count, GameObject parent){
		return Enumerable.Range(1, count).Select(i => Obj(name.Replace("#", i + ""), parent)).ToArray();
	}
	/// <summary>
	/// Each component gets its own new GameObject. AddComponent runs Awake at once, so the script's
	/// Instance is set before the caller assigns its fields.
	/// </summary>
	static T Add<T>(string name, GameObject parent) where T : Component, new(){
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Only wires fields; no Start runs until the constructor's first frame, by which time every
	/// field below is set.
	/// </summary>
	void BuildMenu(){
		always = Obj("always", null);
		chapterScreen = Obj("chapter screen", null);
		weaponScreen = Obj("weapon screen", null);
		missionScreen = Obj("mission screen", null);
		Add<GameManager>("GameManager", null);

		GUIManager gui = Add<GUIManager>("GUIManager", null);
		gui.totalCurrency = Add<Text>("coins", always);
		gui.loadingObj = Obj("loading", always, false);
		gui.levelCompleteObj = Obj("level complete panel", missionScreen, false);
		gui.gameOverObj = Obj("game over panel", missionScreen, false);
		GameObject result = Obj("result panel", missionScreen, false);
		gui.currencyGainedText = Add<Text>("currency gained", result);
		Add<ScoreManager>("ScoreManager", null);

		SoundManager sound = Add<SoundManager>("SoundManager", null);
		// One AudioSource per role, named by index and role; an empty role leaves just the index,
		// so slot 3 is named "3". There are 13 slots, and slots 9 to 12 are ambient.
		string[] roles = {"click", "shoot", "menu", "", "roar", "bite", "", "menu", "flight", "ambient", "ambient", "ambient", "ambient"};
		sound.s1 = roles.Select((role, i) => Add<AudioSource>((i + " " + role).Trim(), sound.gameObject)).ToArray();
		sound.soundOffButton = Obj("sound off button", always);

		MissionsManager missions = Add<MissionsManager>("MissionsManager", null);
		missions.chaptersObjs = Objs("chapter #", 3, chapterScreen);
		missions.btnLockedObjs = Objs("mission # lock", 6, chapterScreen);
		missions.btnDoneObjs = Objs("mission # done", 6, chapterScreen);
		missions.chpLockedObj = Obj("chapter lock", chapterScreen);
		missions.ChapterLockedText = Add<Text>("chapter lock text", missions.chpLockedObj);
		missions.nextBtnObj = Obj("next button", chapterScreen);
		missions.prevBtnObj = Obj("prev button", chapterScreen);
		missions.startTaskObj = Obj("start task panel", chapterScreen);
		missions.mainTaskText = Add<Text>("main task", missions.startTaskObj);
		missions.secTaskText = Add<Text>("second task", missions.startTaskObj);
		missions.sec2TaskText = Add<Text>("third task", missions.startTaskObj);
		// The result panel is shared: GUIManager's currency text and the mission result texts,
		// ticks and crosses all sit under this one hidden object.
		missions.missionCompleteFailedTaskPanel = result;
		missions.mainTaskTextMissionFailed_Complete = Add<Text>("main task", result);
		missions.secTaskTextMissionFailed_Complete = Add<Text>("second task", result);
		missions.sec2TaskTextMissionFailed_Complete = Add<Text>("third task", result);
		missions.ticks = Objs("tick #", 2, result);
		missions.cross = Objs("cross #", 2, result);

		WeaponManager weapons = Add<WeaponManager>("WeaponManager", null);
		weapons.weaponObjs = Objs("weapon #", 5, weaponScreen);
		weapons.weaponLockObj = Obj("weapon lock", weaponScreen);
		weapons.nextBtnObj = Obj("next button", weaponScreen);
		weapons.prevBtnObj = Obj("prev button", weaponScreen);
		weapons.EquipBtnObj = Obj("equip button", weaponScreen);
		weapons.LockedText = Add<Text>("lock text", weaponScreen);
		weapons.clipsWeaponScreenText = Add<Text>("clip size", weaponScreen);
		weapons.magazinesWeaponScreenText = Add<Text>("magazines", weaponScreen);
		weapons.ammoPackPriceWeaponScreenText = Add<Text>("clip price", weaponScreen);
		// Indexed by Gun.index. Gun 1 holds 30 rounds in clips of 6, so the weapon screen shows 30
		// / 6 = 5 magazines. The tests show a 50-coin buy raising that to 36 rounds, or 6
		// magazines.
		weapons.totalAmmoGuns = new int[]{30, 40, 20, 40, 20};
		weapons.clipSizeGuns = new int[]{6, 10, 5, 8, 4};
		weapons.clipPriceGuns = new int[]{50, 70, 90, 110, 130};
		weapons.notEnoughCurrency = Obj("not enough currency popup", always);
		// Images rather than Texts, so Screen prints their fillAmount, such as "bar 2: 0.33".
		weapons.weaponsAttributes = Objs("bar #", 5, weaponScreen).Select(o => o.AddComponent<Image>()).ToArray();

		LevelManager level = Add<LevelManager>("LevelManager", null);
		level.mainTaskDone = Obj("main task done popup", missionScreen, false);
		level.headShot = Obj("head shot popup", missionScreen, false);
		level.hostageKilled = Obj("hostage popup", missionScreen, false);
		level.killsTxt = Add<Text>("kills", missionScreen);
		level.timerTxt = Add<Text>("timer", missionScreen);

		// Marks everything built so far as persistent, so Engine.Load removes only the map objects
		// that BuildMap makes.
		foreach (GameObject o in Engine.objects) {
			UnityEngine.Object.DontDestroyOnLoad(o);
		}
	}

	/// <summary>
	/// "Map1" to "Map3": 6 levels, each with the dinosaurs that the chosen mission asks for, the
	/// last a brontosaurus, and a hostage; the guns.
	/// </summary>
	void BuildMap(string scene){
		// Runs inside Engine.Load and reads LevelManager's counts at that moment, so the chosen
		// mission must set them before its LoadLevel. With requiredKills 4 and requiredMainTask 3,
		// each level gets main dino1 to dino3 and a non-main brontosaurus, dino4.
		SetMap map = Add<SetMap>(scene, null);
		map.levels = Objs("level #", 6, null);
		int kills = LevelManager.Instance.requiredKills;
		foreach (GameObject level in map.levels) {
			level.SetActive(false);
			for (int i = 1; i <= kills; i++) {
				bool main = i <= LevelManager.Instance.requiredMainTask;
				if (i < kills) {
					GameObject dino = Obj("dino" + i, level);
					// The outer zone sits on the dino itself with 60 health. The inner "body" zone
					// is a child with 0 health. Each zone has its own Movement, and both name the
					// dino as parentObj.
					Zone(dino, dino, false, main, 60).gameObject.AddComponent<Movement>();
					Zone(Obj("dino" + i + " body", dino), dino, true, main, 0).gameObject.AddComponent<Movement>();
				} else {
					// BrontoScript derives from Movement, so Screen's GetComponent<Movement> on
					// the root finds it. The root has no Target, which is why Press tries "dinoN
					// head" when "dinoN" is not found.
					GameObject bronto = Obj("dino" + i, level);
					bronto.AddComponent<BrontoScript>();
					GameObject head = Obj("dino" + i + " head", bronto);
					Zone(head, bronto, false, main, 60).onBronto = true;
					Zone(Obj("dino" + i + " body", head), bronto, true, main, 0).onBronto = true;
				}
			}
			// The hostage's zones are never main targets; only its inner zone carries isHostage.
			GameObject hostage = Obj("hostage", level);
			Zone(hostage, hostage, false, false, 60).gameObject.AddComponent<Movement>();
			Zone(Obj("hostage body", hostage), hostage, true, false, 0).isHostage = true;
		}
		GunHanddle guns = Add<GunHanddle>("guns", null);
		// Five guns, index 0 to 4, matching WeaponManager's arrays, with damage 10, 15, 20, 25 and
		// 30. GunHanddle's Start picks one from PlayerPrefs on the next frame.
		guns.guns = Objs("gun #", 5, guns.gameObject).Select(o => o.AddComponent<Gun>()).ToArray();
		for (int i = 0; i < guns.guns.Length; i++) {
			guns.guns[i].index = i;
			guns.guns[i].damage = 10 + 5 * i;
		}
	}
	/// <summary>
	/// All fields are set before the next frame, which is when Target's Start would run. The Target
	/// is returned so the caller can add a Movement to the same object or set a flag.
	/// </summary>
	static Target Zone(GameObject obj, GameObject parentObj, bool inner, bool main, float health){
		Target t = obj.AddComponent<Target>();
		t.parentObj = parentObj;
		t.isInner = inner;
		t.isMainTarget = main;
		t.health = health;
		return t;
	}

	public void Run(float seconds){
		for (int i = 0; i < Math.Round(seconds / Step); i++) {
			Engine.Frame(Step);
		}
	}

	/// <summary>
	/// Carries out one typed command and runs a frame. Returns why it was refused, or the list of
	/// commands for an unknown one; empty when it was done.
	/// </summary>
	public string Command(string line){
		// RemoveEmptyEntries lets repeated spaces through, so "shoot  dino1  head" still matches.
		// The one frame runs even after a refusal.
		string answer = Press(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		Run(Step);
		return answer;
	}

	string Press(string[] w){
		// State is read once, before the command acts, so a command that changes the screen is
		// judged by the screen it was typed on.
		GameManager.MainStates state = GameManager.Instance.mainstate;
		bool menu = state == GameManager.MainStates.MENU, weapon = state == GameManager.MainStates.WEAPONS, game = state == GameManager.MainStates.GAME;
		MissionsManager missions = MissionsManager.Instance;
		WeaponManager weapons = WeaponManager.Instance;
		string cmd = string.Join(" ", w);
		// While the loading overlay is up only "wait" gets through, so a player can wait it out.
		if (GUIManager.Instance.loadingObj.activeSelf && w.FirstOrDefault() != "wait") {
			return "refused: loading";
		}
		if (cmd == "next") {
			return Click(menu, missions.nextBtnObj, missions.NextChp);
		} else if (cmd == "prev") {
			return Click(menu, missions.prevBtnObj, missions.PrevChp);
		} else if (w.Length == 2 && w[0] == "mission" && int.TryParse(w[1], out int n) && n >= 1 && n <= 6) {
			if (menu && (missions.chpLockedObj.activeSelf || missions.btnLockedObjs[n - 1].activeSelf)) {
				return "refused: mission " + n + " is locked";
			}
			// No button is passed, because the lock check above stands in for the visibility test.
			return Click(menu, null, () => missions.ChapterButtons(n));
		} else if (cmd == "start") {
			return Click(menu, missions.startTaskObj, missions.StartTask);
		} else if (cmd == "gun next") {
			return Click(weapon, weapons.nextBtnObj, weapons.NextWeapon);
		} else if (cmd == "gun prev") {
			return Click(weapon, weapons.prevBtnObj, weapons.PrevWeapon);
		} else if (cmd == "buy") {
			// Ammo can be bought both on the weapon screen and during a mission.
			return Click(weapon || game, null, weapons.BuyAmmo);
		} else if (cmd == "equip") {
			return Click(weapon, weapons.EquipBtnObj, weapons.EquipGun);
		} else if (w.Length == 3 && w[0] == "shoot" && (w[2] == "head" || w[2] == "body")) {
			// "head" first tries the name itself, the outer zone of a dino or the hostage, then
			// "NAME head" for the brontosaurus. "body" looks only for "NAME body".
			Target zone = w[2] == "head" ? FindZone(w[1]) ?? FindZone(w[1] + " head") : FindZone(w[1] + " body");
			// FindZone skips objects in inactive levels and removed objects, so a zone in another
			// level counts as not in sight.
			if (zone == null) {
				return game ? "refused: no " + w[1] + " in sight" : "refused: no mission is on";
			}
			// Passes 1 for a head shot and 0 for a body shot.
			zone.Hit(w[2] == "head" ? 1 : 0);
			return "";
		} else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], out float seconds)) {
			Run(seconds);
			return "";
		} else if (cmd == "sound on") {
			// Sound commands work on any screen. "sound off" is refused while its button is
			// hidden, so muting twice is refused.
			return Click(true, null, SoundManager.Instance.SoundON);
		} else if (cmd == "sound off") {
			return Click(true, SoundManager.Instance.soundOffButton, SoundManager.Instance.SoundOFF);
		}
		return Help;
	}
	/// <summary>
	/// Returns the first active object with exactly this name, or null when there is none or it has
	/// no Target. It is public so tests can reach a zone directly.
	/// </summary>
	public static Target FindZone(string name){
		return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)?.GetComponent<Target>();
	}
	/// <summary>
	/// Checks the screen first, then the button, and only then calls press; an empty string means
	/// done.
	/// </summary>
	static string Click(bool screenUp, GameObject button, Action press){
		if (!screenUp) {
			return "refused: that screen is not up";
		}
		if (button != null && !button.activeInHierarchy) {
			return "refused: the " + button.name + " is hidden";
		}
		press();
		return "";
	}

	/// <summary>
	/// What the screen shows: the state, the shown panels, popups, buttons and texts, the targets
	/// and the gun in a mission, and the sounds.
	/// </summary>
	public string Screen(){
		GameManager.MainStates state = GameManager.Instance.mainstate;
		StringBuilder s = new StringBuilder("state: " + state + "\n");
		Show(always, s);
		// MENU and WEAPONS have their own screens; GAME and both end states share the mission
		// screen.
		Show(state == GameManager.MainStates.MENU ? chapterScreen : state == GameManager.MainStates.WEAPONS ? weaponScreen : missionScreen, s);
		// Relies on the enum order, where GAME and both end states are >= GAME. CurrentGun is null
		// until GunHanddle's Start has run on the map's first frame.
		if (state >= GameManager.MainStates.GAME && GunHanddle.instance && GunHanddle.instance.CurrentGun) {
			// Lists outer zones only, so each dino or hostage appears once. For the brontosaurus
			// the outer zone is its head, and the name comes from parentObj, the root.
			foreach (Target t in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Target>()).Where(t => t != null && !t.isInner)) {
				Movement m = t.parentObj.GetComponent<Movement>();
				// Moving if the root's Movement moves, or that of any child, such as an ordinary
				// dino's body zone.
				bool moving = m.isMoving || t.parentObj.transform.children.Any(c => c.GetComponent<Movement>()?.isMoving == true);
				s.Append("  target " + t.parentObj.name + ": health " + t.health + (m.isDead ? ", dead" : moving ? ", moving" : "") + "\n");
			}
			s.Append("  gun " + (GunHanddle.instance.CurrentGun.index + 1) + ": ammo " + GunHanddle.instance.CurrentGun.ammo + "\n");
		}
		// Sound counts as muted only when the listener volume is 0. Otherwise every playing
		// AudioSource is named, and the list may be empty.
		s.Append(AudioListener.volume == 0 ? "  sound muted\n" : "  playing: " + string.Join(", ", SoundManager.Instance.s1.Where(a => a.isPlaying).Select(a => a.name)) + "\n");
		return s.ToString();
	}
	/// <summary>
	/// Descends only into children that are activeSelf, so a hidden panel hides its whole subtree.
	/// A Text shows its text, an Image its fill, anything else just its name.
	/// </summary>
	static void Show(GameObject parent, StringBuilder s){
		foreach (Transform child in parent.transform.children.Where(c => c.gameObject.activeSelf)) {
			Text text = child.GetComponent<Text>();
			Image image = child.GetComponent<Image>();
			s.Append("  " + child.name + (text != null ? ": " + text.text : image != null ? ": " + image.fillAmount.ToString("0.00") : "") + "\n");
			Show(child.gameObject, s);
		}
	}
}
