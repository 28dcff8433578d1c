/*
 * Tests the scripts the way a player would, through Host. Fresh points PlayerPrefs at a temporary
 * file holding only the given values and builds a new Host. Press sends commands that must all be
 * accepted, and Shows matches whole trimmed lines of Screen. Engine and the scripts' Instance
 * fields are static, so each test works on the Host that Fresh built last, and the tests rely on
 * xUnit running the tests of one class one after another.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {

	/// <summary>
	/// A host on saved progress that holds only the given prefs, one "key=value" a line.
	/// </summary>
	static Host Fresh(string prefs = ""){
		// One file shared by all tests. It is overwritten each time, so no earlier test's saves
		// leak in. Open must come before new Host, because the constructor's frames run the Start
		// methods that read the prefs.
		string file = Path.Combine(Path.GetTempPath(), "test-playerprefs");
		File.WriteAllText(file, prefs);
		PlayerPrefs.Open(file);
		return new Host();
	}
	/// <summary>
	/// Any refusal fails the test. The Host is returned so calls can chain into Shows.
	/// </summary>
	static Host Press(Host host, params string[] commands){
		foreach (string command in commands) {
			Assert.Equal("", host.Command(command));
		}
		return host;
	}
	/// <summary>
	/// Lines are compared whole after trimming, so "!chapter lock" does not clash with "chapter
	/// lock text: ...". A leading "!" means the line must be absent.
	/// </summary>
	static void Shows(Host host, params string[] lines){
		string[] shown = host.Screen().Split('\n').Select(l => l.Trim()).ToArray();
		foreach (string line in lines) {
			if (line.StartsWith("!")) {
				Assert.DoesNotContain(line.Substring(1), shown);
			} else {
				Assert.Contains(line, shown);
			}
		}
	}

	[Fact]
	public void MenuStartsOnChapterOneWithMissionOneOpen(){
		Host host = Fresh();
		Shows(host, "state: MENU", "coins: 200", "chapter 1", "!mission 1 lock", "mission 2 lock", "mission 6 lock", "next button", "!prev button");
		Assert.StartsWith("refused", host.Command("mission 2"));
	}

	[Fact]
	public void ChapterArrowsShowTheLockedChapterAndComeBack(){
		Host host = Press(Fresh(), "next");
		Shows(host, "!chapter 1", "!chapter 2", "chapter lock text: Complete Chapter 1 to Unlock Chapter 2", "prev button");
		Shows(Press(host, "prev"), "chapter 1", "!chapter lock", "!prev button", "mission 2 lock");
	}

	[Fact]
	public void MissionChoiceSetsTheTasks(){
		Host host = Press(Fresh("locks=3"), "mission 3");
		Shows(host, "start task panel", "main task: Hunt 3 Dinosaurs", "second task: Hunt All 4 Dinosaurs");
		Assert.Equal(3, LevelManager.Instance.requiredMainTask);
		Assert.Equal(4, LevelManager.Instance.requiredKills);
		Assert.Equal(45, MissionsManager.Instance.gameTime);
	}

	[Fact]
	public void StartTaskOpensTheWeaponScreen(){
		Host host = Press(Fresh(), "mission 1");
		// The counters are made nonzero so the assertion below proves that "start" resets them.
		LevelManager.Instance.currKills = 3;
		LevelManager.Instance.currMainTask = 2;
		Shows(Press(host, "start"), "state: WEAPONS", "weapon 1", "equip button");
		Assert.Equal(0, LevelManager.Instance.currKills + LevelManager.Instance.currMainTask);
	}

	[Fact]
	public void WeaponArrowsFollowTheWeapon(){
		Host host = Press(Fresh(), "mission 1", "start", "gun next");
		Shows(host, "weapon 2", "!weapon 1", "weapon lock", "!equip button", "lock text: Complete task # 3 (Chapter # 1) To unlock", "bar 1: 1.00", "bar 2: 0.33", "magazines: 4");
		Shows(Press(host, "gun prev"), "weapon 1", "!weapon lock", "equip button", "lock text: Equip & Start Mission", "bar 1: 0.60", "magazines: 5");
	}

	[Fact]
	public void BuyAmmoAddsAClipForItsPrice(){
		// 90 coins buys one clip of 50, leaving 40 coins and 30 + 6 = 36 rounds, or 36 / 6 = 6
		// magazines. The second buy costs more than the 40 left, so it shows the popup instead.
		Host host = Press(Fresh("Totalcoins=90"), "mission 1", "start", "buy");
		Shows(host, "coins: 40", "magazines: 6");
		Assert.Equal(40, PlayerPrefs.GetInt("Totalcoins"));
		Assert.Equal(36, PlayerPrefs.GetInt("totalAmmoGun0"));
		Shows(Press(host, "buy"), "coins: 40", "not enough currency popup", "magazines: 6");
		// The popup has shown for 0.02 + 2.9 s and is still up. After 0.2 s more it is gone, so it
		// lasts about 3 seconds.
		host.Run(2.9f);
		Shows(host, "not enough currency popup");
		host.Run(0.2f);
		Shows(host, "!not enough currency popup");
		// "wait 3" lets the loading overlay clear before buying in the mission. The gun's ammo
		// becomes 36, and 200 - 50 leaves 150 coins.
		Shows(Press(Fresh(), "mission 1", "start", "equip", "wait 3", "buy"), "gun 1: ammo 36", "coins: 150");
	}

	[Fact]
	public void EquipLoadsTheMapAndStartsTheTimer(){
		Host host = Press(Fresh("locks=2"), "mission 2", "start", "equip", "wait 1");
		Shows(host, "state: GAME");
		Assert.Contains(Engine.objects, o => o.name == "Map1");
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentGun", -1));
		Shows(Press(host, "wait 1.5"), "timer: 00:34", "target dino1: health 60", "gun 1: ammo 30");
		// Mission 2 activates only the second of the six levels, index 1.
		Assert.Equal(new[]{false, true, false, false, false, false}, Engine.objects.First(o => o.name == "Map1").GetComponent<SetMap>().levels.Select(l => l.activeSelf));
		Shows(Press(host, "wait 10"), "timer: 00:24");
	}

	[Fact]
	public void ShotsHitTheZonesAndCountTheKill(){
		Host host = Press(Fresh("locks=3"), "mission 3", "start", "equip", "wait 3", "shoot dino1 body");
		Shows(host, "target dino1: health 40, moving", "target dino2: health 60");
		Press(host, "shoot dino2 head", "shoot dino2 head", "shoot dino2 head", "shoot dino2 head", "shoot dino2 body");
		// Four head shots and a body shot leave dino2 dead and count one of the four kills.
		Shows(host, "target dino2: health 0, dead", "head shot popup", "kills: 1 / 4");
		Assert.Equal(1, LevelManager.Instance.currMainTask);
		Assert.Equal(1, LevelManager.Instance.currheadShots);
		host.Run(0.5f);
		// Half a second later the dead dino2 is no longer listed.
		Shows(host, "!target dino2: health 0, dead");
		Press(host, "shoot dino4 head", "shoot dino4 body");
		Shows(host, "target dino4: health 20, moving");
		Shows(Press(host, "shoot hostage body"), "hostage popup");
		// Resets the inner zone's health directly before three body shots bring the kills to 2.
		Host.FindZone("dino3 body").health = 60;
		Shows(Press(host, "shoot dino3 body", "shoot dino3 body", "shoot dino3 body"), "kills: 2 / 4");
	}

	[Fact]
	public void MissionWonPaysAndOpensTheNextMission(){
		Host host = Press(Fresh(), "mission 1", "start", "equip", "wait 3", "shoot dino1 head", "shoot dino1 head", "shoot dino1 head", "wait 1.5");
		Shows(host, "state: GAME");
		// The end state comes between 1.5 and 2.5 s after the last kill. The reward of 150 brings
		// the coins from 200 to 350 and opens mission 2.
		Shows(Press(host, "wait 1"), "state: LEVELCOMPLETE", "level complete panel", "result panel", "tick 1", "tick 2", "!cross 1", "currency gained: Currency Gained +150", "coins: 350");
		Assert.Equal((2, 350), (PlayerPrefs.GetInt("locks"), PlayerPrefs.GetInt("Totalcoins")));
	}

	[Fact]
	public void MissionLostWhenTheTimerRunsOut(){
		Host host = Press(Fresh(), "mission 1", "start", "equip", "wait 31");
		Shows(host, "state: GAME");
		Shows(Press(host, "wait 2"), "state: LEVELFAILED", "game over panel", "result panel", "cross 1", "!tick 1", "currency gained: Currency Gained +0");
		// The default of 1 lets this pass whether "locks" is still unsaved or was saved as 1.
		Assert.Equal(1, PlayerPrefs.GetInt("locks", 1));
	}

	[Fact]
	public void SoundOffAndOn(){
		Host host = Press(Fresh(), "sound off");
		Shows(host, "sound muted", "!sound off button");
		Assert.True(SoundManager.Instance.s1.All(s => s.mute));
		Assert.Equal(0, PlayerPrefs.GetInt("sound"));
		Assert.StartsWith("refused", host.Command("sound off"));
		Shows(Press(host, "sound on"), "!sound muted", "sound off button");
		Assert.Equal(1f, AudioListener.volume);
		Assert.DoesNotContain(SoundManager.Instance.s1, s => s.mute);
	}

	[Fact]
	public void LevelCompleteMovesTheSavedProgress(){
		// Finishing mission 6 of the first chapter moves to chapter 1, mission 1. On chapter 2,
		// finishing mission 6 keeps (2, 6). Replaying mission 1 leaves locks at 3.
		Fresh("locks=6");
		MissionsManager.Instance.levelNum = 6;
		MissionsManager.Instance.LevelComplete();
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("chapter"), PlayerPrefs.GetInt("locks")));
		Fresh("chapter=2\nlocks=6");
		MissionsManager.Instance.levelNum = 6;
		MissionsManager.Instance.LevelComplete();
		Assert.Equal((2, 6), (PlayerPrefs.GetInt("chapter"), PlayerPrefs.GetInt("locks")));
		Fresh("locks=3");
		MissionsManager.Instance.levelNum = 1;
		MissionsManager.Instance.LevelComplete();
		Assert.Equal((0, 3), (PlayerPrefs.GetInt("chapter"), PlayerPrefs.GetInt("locks")));
	}

	[Fact]
	public void CheckWeaponsUnlocksByChapterAndMission(){
		Fresh();
		// The expected unlocked weapon for each chapter and locks value, read as weapon[chapter,
		// locks - 3]. For example, chapter 1 with locks 4 gives 3.
		int[,] weapon = {{0, 1}, {2, 3}, {4, 4}};
		for (int chapter = 0; chapter < 3; chapter++) {
			for (int locks = 3; locks <= 4; locks++) {
				PlayerPrefs.SetInt("chapter", chapter);
				PlayerPrefs.SetInt("locks", locks);
				WeaponManager.Instance.CheckWeapons(0);
				Assert.Equal(weapon[chapter, locks - 3], WeaponManager.Instance.indexWeapon);
			}
		}
		WeaponManager.Instance.CheckWeapons(1);
		Assert.Equal(4, WeaponManager.Instance.indexWeapon);
	}

	[Fact]
	public void CheckLocksMarksEachChapter(){
		// With chapter 1 and locks 3, the second chapter opens with missions 1 and 2 done and
		// mission 4 locked. The first chapter is fully done, and the third is locked.
		Host host = Fresh("chapter=1\nlocks=3");
		Shows(host, "chapter 2", "!mission 3 lock", "mission 4 lock", "mission 2 done", "!mission 3 done");
		Shows(Press(host, "prev"), "chapter 1", "!mission 6 lock", "mission 6 done");
		Shows(Press(host, "next", "next"), "chapter lock", "!mission 6 lock", "!mission 1 done");
	}

	[Fact]
	public void SavedBalanceUnderFiftyIsRaised(){
		Shows(Fresh("Totalcoins=10"), "coins: 50");
	}

	[Fact]
	public void TimeStringHasFourForms(){
		Fresh();
		// Seconds to text: 65 gives "01:05", and 6000 gives "100:00".
		Assert.Equal(new[]{"01:05", "01:15", "10:05", "100:00"}, new[]{65, 75, 605, 6000}.Select(ScoreManager.Instance.GetTimeString));
	}

	[Fact]
	public void AmbientChainEndsOnSlotTwelve(){
		Host host = Fresh();
		// Together with the constructor's 0.1 s, slot 11 is playing at 15.9 s and slot 12 starts
		// before 16.1 s.
		host.Run(15.8f);
		Assert.True(SoundManager.Instance.s1[11].isPlaying);
		Assert.False(SoundManager.Instance.s1[12].isPlaying);
		host.Run(0.2f);
		Assert.True(SoundManager.Instance.s1[12].isPlaying);
	}
}
