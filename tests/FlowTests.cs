/*
 * Each test drives whole scenes through the shared Game helpers. It loads a scene, feeds input
 * lines to Play and checks the returned screen text, PlayerPrefs or root objects. Clicks, finishes
 * and story slides can carry a test into another scene without a further Load, so later asserts
 * read whatever scene the flow has reached.
 */
using UnityEngine;
using Xunit;

// The menu, the story, and a level's start, death, finish, pause and status bar.
public class FlowTests : Game
{
	[Fact]
	public void MenuScreensAndPlay()
	{
		Load("Menu");
		Assert.Contains("[Full Screen]", Screen);
		Play("click Full Screen");
		// The Full Screen click's effect is read from the output of the next, empty, line, where
		// the button now offers Windowed.
		Assert.Contains("[Windowed]", Play(""));
		Assert.Contains("Opening http://www.udevgames.com/", Play("click Vote"));
		Play("click Credits");
		Assert.Contains("Art: Jamie Morrow", Play(""));
		Play("click Back");
		Play("click Options");
		Assert.Contains("[Back]", Play(""));
		Play("click Back");
		Play("click Play");
		Assert.Contains("Find the exit at the end of the road", Play(""));
	}

	[Fact]
	public void StorySlidesTiltZoomAndLoadTheLevel()
	{
		Load("Story");
		Assert.Contains("<Slide1>", Screen);
		Play("Fire1");
		// Fire1 advances to the second slide. After the wait of 20 that slide is drawn tilted and
		// shrunk, and after 600 more the third slide appears without input.
		Assert.Contains("<Slide2 turned -0.3°, scaled 0.83>", Play("20"));
		Assert.Contains("<Slide3", Play("600"));
		Play("Fire1");
		// Fire1 on the last slide loads a level, seen by its objective text.
		Assert.Contains("Hold out until every squad has fallen", Play(""));
	}

	[Fact]
	public void EscapeLeavesTheStory()
	{
		Load("Story");
		Play("escape");
		// Escape skips the remaining slides and lands in a level, detected by its SpawnPoint root.
		Assert.True(Exists("SpawnPoint"));
	}

	[Fact]
	public void LevelStartsFromTheSave()
	{
		// Load is not used here because it resets and loads in one go, leaving no point at which
		// to set the saved values before the level starts.
		Engine.Reset();
		PlayerPrefs.SetInt("Health", 40);
		PlayerPrefs.SetInt("Cards", 2);
		PlayerPrefs.SetInt("IsChuck", 1);
		PlayerPrefs.SetFloat("PosXLevel1", 3);
		Host.Register();
		Engine.Load("Level1");
		Play("");
		Assert.Contains("Health : 40", Screen);
		Assert.Contains("CHUCK NORRIS", Screen);
		Assert.Equal(2, Stats.cards);
		Assert.Equal(3, Player.transform.position.x);
	}

	[Fact]
	public void DeathBringsANewPlayerAtRespawnWithTheItems()
	{
		Load("Level1");
		var first = Player;
		Stats.keys = 2;
		Put("Player", 0, 1, 20);
		// A total of 99.5 is short of 100, so the first player object must still exist. Unity
		// objects compare false once destroyed.
		Stats.TakeDamage(99.5f);
		Play("");
		Assert.True(first);
		// The extra 0.5 brings the total to 100, and the old player object is destroyed.
		Stats.TakeDamage(0.5f);
		Play("");
		Assert.False(first);
		Play("");
		// The new player appears at (0, 1, 0), not at z 20 where it died, and it keeps the 2 keys
		// with full health.
		Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
		Assert.Equal(2, Stats.keys);
		Assert.Contains("Health : 100", Screen);
		Play("");
		// The camera is pointed at the replacement player only after one more line has been
		// played.
		Assert.Equal(Player.transform, Get<SmoothFollow>("MainCamera").target);
	}

	[Fact]
	public void FinishSavesAndLoadsTheNextLevel()
	{
		Load("Level1");
		Stats.grenades = 4;
		Put("Player", 0, 1, 116);
		Assert.Contains("Level Complete", Play(""));
		// Reaching the finish at z 116 writes the grenade count and the finished level's name to
		// PlayerPrefs.
		Assert.Equal(4, PlayerPrefs.GetInt("Grenades", 0));
		Assert.Equal("Level1", PlayerPrefs.GetString("Level", ""));
		Play("190");
		// After the wait of 190 the Finish root is still present. Only 20 more shows the first
		// story slide.
		Assert.True(Exists("Finish"));
		Assert.Contains("<Slide1", Play("20"));
	}

	[Fact]
	public void PauseContinueAndSaveAndQuitResumesThere()
	{
		Load("Level1");
		Play("escape");
		// While paused, forward input leaves the player at z 0 and hides DisplayText.
		Assert.Contains("-Paused-", Play("10 Vertical=1"));
		Assert.False(Get<GUIText>("DisplayText").enabled);
		Assert.Equal(0, Player.transform.position.z);
		Play("click Continue");
		Play("10 Vertical=1");
		float z = Player.transform.position.z;
		Assert.True(z > 2);
		Assert.True(Get<GUIText>("DisplayText").enabled);
		Play("escape");
		Play("click Save & Quit");
		Assert.Contains("[Play]", Play(""));
		Play("click Play");
		Play("");
		// Save & Quit returns to the menu, and Play restores the z reached before quitting.
		Assert.Equal(z, Player.transform.position.z);
	}

	[Fact]
	public void StatusBarShowsHealthStatusAndWeapon()
	{
		Load("Level1");
		Assert.Contains("Health : 100", Screen);
		Assert.Contains("Melee", Screen);
		Get<LevelController>("GameController").TriggerTutorial("Jump with space");
		// A triggered tutorial line takes the status text in place of the objective, which returns
		// one line later.
		Assert.Contains("Jump with space", Play("Status"));
		Assert.DoesNotContain("Find the exit", Screen);
		Play("");
		Assert.Contains("Find the exit", Play("Status"));
		// Fire2 steps the hands from Melee to Gun and then to Cash. Fire3 between those presses
		// switches the gun to Grapple.
		Assert.Contains("Gun", Play("Fire2"));
		Play("Fire3");
		Assert.Contains("Grapple", Play(""));
		Assert.Contains("Cash", Play("Fire2"));
	}

	[Fact]
	public void MessagesShowOnTouchAndGoAfterThreeSeconds()
	{
		Load("Level1");
		Assert.Contains("The exit is at the end of the road", Play("15 Vertical=1"));
		Assert.Contains("The exit is at the end of the road", Play("50"));
		// The message outlasts waits of 15 and 50 and is gone after 15 more.
		Assert.DoesNotContain("The exit is at the end of the road", Play("15"));
	}

	[Fact]
	public void TutorialSendsEachLineInTurn()
	{
		Load("Level1");
		Play("Status");
		Assert.Contains("Fire2 switches hands, gun and cash", Play("25 Vertical=1"));
		Assert.Contains("Fire3 switches the gun's mode", Play("65"));
		Assert.Contains("Fire1 uses what is in hand", Play("60"));
		Play("60");
		// After the last line is sent, the Tutorial root removes itself.
		Assert.False(Exists("Tutorial"));
	}

	[Fact]
	public void TutorialSendsOneLinePerTouch()
	{
		Load("Level1");
		var tutorial = Get<TutorialTrigger>("Tutorial");
		// With both flags off, the trigger stays and sends a single line per entry. Backing out
		// and walking in again sends the next line, while staying inside for 100 sends nothing
		// new.
		tutorial.sendAllOnTrigger = false;
		tutorial.destroyOnSent = false;
		Play("Status");
		Assert.Contains("Fire2 switches hands, gun and cash", Play("25 Vertical=1"));
		Play("25 Vertical=-1");
		Assert.Contains("Fire3 switches the gun's mode", Play("25 Vertical=1"));
		Assert.Contains("Fire3 switches the gun's mode", Play("100"));
	}
}
