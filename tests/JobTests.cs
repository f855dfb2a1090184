// The jobs of ../shared/JOBS.md, one test each, played through the example host's levels and
// commands; then the rules they rest on. The engine state is shared, so the tests run one at a time.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests {

	readonly Host host;

	/// <summary>
	/// Engine state is static: prefs are emptied, which rewrites PlayerPrefs.txt, time scale and
	/// volume are reset, and a new Host reloads the title; objects kept by DontDestroyOnLoad from
	/// earlier hosts stay in Engine.objects.
	/// </summary>
	public JobTests()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		AudioListener.volume = 1;
		host = new Host();
	}

	/// <summary>
	/// Last, so the newest active object by that name is used, such as the latest platform copy.
	/// </summary>
	static Vector3 At(string name) => Engine.objects.Last(g => g.name == name && g.activeInHierarchy).transform.position;

	//ゲーム画面でチュートリアルを閉じる
	string StartRun()
	{
		host.Run("click start");
		// 1.2 s covers the start fade and the level load; the tap then closes the tutorial.
		host.Run("wait 1.2");
		return host.Run("tap");
	}

	//落下中の足場が最後の着地点より depth 下に来たらタップする
	void Ready(float depth)
	{
		host.Run("wait 0.25");
		// Each poll is one frame (0.02 x 60 = 1.2, rounded to 1); 300 polls cap the wait at about
		// 6 s if the platform never gets that low.
		for (int i = 0; i < 300 && At("platform").y > Road.lastPosition.y - depth; i++) host.Run("wait 0.02");
	}

	string Step(float depth = 30)
	{
		Ready(depth);
		return host.Run("tap");
	}

	//着地まで待つ
	void Land(int count, float depth = 30)
	{
		for (int n = 0; n < count; n++)
		{
			float last = Road.lastPosition.y;
			Step(depth);
			// Road.lastPosition changes when a landing is recorded; the same 300-poll cap keeps a
			// missed landing from hanging the test.
			for (int i = 0; i < 300 && Road.lastPosition.y == last; i++) host.Run("wait 0.02");
		}
	}

	//深く着地してから、次の足場をそれより上で止める
	void StopAboveAfterOneLanding()
	{
		StartRun();
		// A deep stop, 400 below, then a quick tap after 0.25 s, so the next platform stops above
		// the last landing.
		Land(1, 400);
		host.Run("wait 0.25");
		host.Run("tap");
	}

	static bool Exists(string name) => Engine.objects.Any(g => g.name == name && g.activeInHierarchy);

	[Fact]
	public void TitlePlaysMusicAndPulsesTheLogo()
	{
		Assert.Contains("music BGM_Title", host.Run("wait 0.6"));
		var logo = Engine.objects.First(g => g.name == "logo").transform;
		Assert.Equal(1.05, logo.localScale.x, 2);
		host.Run("wait 0.6");
		Assert.Equal(1.1, logo.localScale.x, 2);
		host.Run("wait 1.2");
		Assert.Equal(1, logo.localScale.x, 2);
	}

	[Fact]
	public void StartFadesThenLoadsTheGameOnce()
	{
		var screen = host.Run("click start");
		Assert.Contains("sounds: SE_Coin", screen);
		// The click ran three frames, enough to raise the fade's alpha to 0.1.
		Assert.Contains("fade (0, 0) alpha 0.1", screen);
		// A second click during the fade plays no sound.
		Assert.DoesNotContain("sounds", host.Run("click start"));
		Assert.StartsWith("level 0", host.Run("wait 0.85"));
		// The load lands between 0.85 s and 1 s after the click, and the game level reports Ending
		// until the tutorial tap.
		Assert.StartsWith("level 1 | Ending", host.Run("wait 0.15"));
	}

	[Fact]
	public void HelpShowsAndTitleButtonsWaitUntilItCloses()
	{
		Assert.Contains("howto (0, 0)", host.Run("click help"));
		Assert.False(Engine.objects.First(g => g.name == "sound").GetComponent<BoxCollider>().enabled);
		var screen = host.Run("click start");
		Assert.DoesNotContain("howto", screen);
		Assert.DoesNotContain("sounds", screen);
		Assert.DoesNotContain("fade", host.Run("wait 1"));
		Assert.Contains("volume 0", host.Run("click sound"));
	}

	[Fact]
	public void SoundToggleIsSavedAndRestoredAtTheNextStart()
	{
		var screen = host.Run("click sound");
		Assert.Contains("volume 0", screen);
		Assert.Contains("sprite title_icon_speaker_off", screen);
		Assert.Equal(0, PlayerPrefs.GetInt("13783_vol", 1));
		// The listener volume is reset by hand, so the next Host can only get 0 from the saved
		// key.
		AudioListener.volume = 1;
		var next = new Host();
		screen = next.Screen();
		Assert.Contains("volume 0", screen);
		Assert.Contains("sprite title_icon_speaker_off", screen);
		Assert.Contains("volume 1 ", next.Run("click sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("13783_vol", 0));
	}

	[Fact]
	public void EscapeQuitsOnTheTitleAndInTheGame()
	{
		host.Run("key escape");
		Assert.True(host.quit);
		var game = new Host();
		game.Run("click start");
		game.Run("wait 1.2");
		Assert.False(game.quit);
		game.Run("key escape");
		Assert.True(game.quit);
	}

	[Fact]
	public void TutorialTapStartsTheRun()
	{
		host.Run("click start");
		var first = host.Run("wait 1.2");
		Assert.Matches("tutorial \\(0, 0\\) alpha", first);
		// The tutorial changes from frame to frame while it waits for the tap.
		Assert.NotEqual(first, host.Run("wait 0.1"));
		var screen = host.Run("tap");
		Assert.Contains("| Runing |", screen);
		Assert.DoesNotContain("tutorial", screen);
		Assert.Contains("music BGM_InGame", screen);
		Assert.Contains("runner (-250, 282) anim Stay", screen);
		Assert.Contains("platform (-92, 10)", screen);
		Assert.True(Exists("lava1"));
		Assert.True(Engine.objects.First(g => g.name == "pause").GetComponent<BoxCollider>().enabled);
		Assert.True(At("lava").x < 0);
	}

	[Fact]
	public void EachTapStepsOntoTheNextPlatform()
	{
		StartRun();
		float y = At("platform").y;
		host.Run("wait 0.5");
		// 0.5 s is 30 frames, in which the platform falls 125.
		Assert.Equal(y - 125, At("platform").y, 0);
		Assert.Contains("sounds: SE_Foot_L", host.Run("tap"));
		var screen = host.Run("wait 1.3");
		Assert.Contains("SE_Stop", screen);
		Assert.Contains("score (220, 440) \"5\"", screen);
		Assert.Equal(Road.lastPosition.y + 50, At("runner").y);
		Assert.Equal(2, Road.roadNum);
		Assert.Equal(66, At("platform").x);

		Ready(30);
		float bg = At("bg1").x;
		host.Run("tap");
		screen = host.Run("wait 0.3");
		Assert.InRange(bg - At("bg1").x, 40, 45);
		Assert.DoesNotContain("block", screen);
		Assert.Contains("platform (-250, ", screen);
		Assert.Contains("runner (-92, ", screen);
		Assert.Contains("score (220, 440) \"10\"", host.Run("wait 0.5"));

		//5枚ごとに落下速度が上がる
		Land(2);
		y = At("platform").y;
		host.Run("wait 0.5");
		Assert.Equal(5, Road.roadNum);
		// After five platforms the same 0.5 s gives a fall of 130 instead of 125.
		Assert.Equal(y - 130, At("platform").y, 0);
	}

	[Fact]
	public void LavaEndsTheRunAndBallsComeInTurnWhileItLasts()
	{
		StartRun();
		// Exactly one lava ball is live at the start of a run.
		Assert.Single(Engine.objects, g => g.name == "lava1" && g.activeInHierarchy);
		host.Run("wait 2.5");
		host.Run("tap");
		Assert.Contains("| Runing |", host.Run("wait 1.2"));
		host.Run("wait 0.5");
		Assert.True(Exists("lava2"));
		Assert.Contains("| Ending |", host.Run("wait 0.3"));
		Assert.False(Player.Instance.isInGame);
		host.Run("wait 5");
		// Length 5 counts lava1 and lava2 copies but not lava or lavaspawn.
		Assert.Equal(2, Engine.objects.Count(g => g.name.StartsWith("lava") && g.name.Length == 5 && g.activeInHierarchy));
	}

	[Fact]
	public void PlatformMeetingTheGoalEndsTheRunAfterOneMoreStep()
	{
		StartRun();
		Land(4);
		var screen = host.Run("wait 0.1");
		Assert.Contains("| Ending |", screen);
		// The state is Ending while the runner still takes its last step; isInGame turns false
		// once it lands at x 66.
		Assert.True(Player.Instance.isInGame);
		screen = host.Run("wait 0.5");
		Assert.Contains("score (220, 440) \"20\"", screen);
		Assert.Equal(66, At("runner").x);
		Assert.False(Player.Instance.isInGame);
		Assert.DoesNotContain("SE_Foot", host.Run("tap"));
		Assert.Equal(66, At("runner").x);
	}

	[Fact]
	public void GameOverShowsTheResultWithTheSavedTopThree()
	{
		StopAboveAfterOneLanding();
		var screen = host.Run("wait 4");
		Assert.Contains("| Ending |", screen);
		Assert.Contains("music BGM_Result", screen);
		Assert.Contains("SE_Death", screen);
		Assert.Contains("runner (-92, -400) anim Effect", screen);
		Assert.Contains("now (0, 200) \"5\"", screen);
		Assert.Contains("top1 (0, 100) \"5\"", screen);
		Assert.Contains("newrecord (0, 300) \"NEW RECORD\"", screen);
		Assert.Equal(5, PlayerPrefs.GetInt("13783_1st", 0));

		host.Run("click retry");
		host.Run("wait 1");
		StopAboveAfterOneLanding();
		screen = host.Run("wait 4");
		// The second 5 ties the saved best, so it fills second place and shows no new record.
		Assert.Contains("top2 (0, 40) \"5\"", screen);
		Assert.DoesNotContain("newrecord", screen);
		Assert.Equal(5, PlayerPrefs.GetInt("13783_2nd", 0));
	}

	[Fact]
	public void PauseStopsTimeAndItsCornerNeverSteps()
	{
		StartRun();
		var screen = host.Run("click pause");
		Assert.Contains("| Pause | time 0 |", screen);
		Assert.Contains("pauseview (0, 0)", screen);
		Assert.Contains("runner (-250, 282)", screen);
		float y = At("platform").y;
		host.Run("wait 1");
		Assert.Equal(y, At("platform").y);
		screen = host.Run("click resume");
		Assert.Contains("| Runing | time 1 |", screen);
		Assert.DoesNotContain("pauseview", screen);
		// Screen (120, 920) is world (-200, 440): near the pause button at (-270, 430) but outside
		// its 80-wide box (-310 to -230), and the tap must not step the runner.
		screen = host.Run("tap 120 920");
		Assert.DoesNotContain("sounds", screen);
		Assert.Contains("runner (-250, 282)", screen);
		Assert.True(At("platform").y < y - 10);
	}

	[Fact]
	public void BackToTitleFromPauseRestoresTime()
	{
		StartRun();
		host.Run("click pause");
		var screen = host.Run("click title");
		// Leaving from pause sets the time scale back to 1 at once.
		Assert.Contains("time 1 ", screen);
		Assert.Contains("sounds: SE_Coin", screen);
		Assert.Contains("fade (0, 0) alpha 0.1", screen);
		Assert.StartsWith("level 0 | title | time 1 | volume 1 | music BGM_Title", host.Run("wait 1.1"));
	}

	[Fact]
	public void MusicLivesAcrossLevelsWithEffectsOverIt()
	{
		var music = BackgroundMusicController.Instance;
		var screen = host.Run("click start");
		Assert.Contains("music BGM_Title", screen);
		Assert.Contains("sounds: SE_Coin", screen);
		screen = host.Run("wait 1.2");
		Assert.Contains("music BGM_InGame", screen);
		Assert.Same(music, BackgroundMusicController.Instance);
		Assert.Contains(music.gameObject, Engine.objects);
	}

	[Fact]
	public void StoppingAboveTheLastLandingEndsTheRun()
	{
		StopAboveAfterOneLanding();
		Assert.Contains("| Ending |", host.Run("wait 1"));
		Assert.Equal(5, Player.Instance.nowscore);
	}

	[Fact]
	public void EndingRanksScoresIntoTheSavedTopThree()
	{
		PlayerPrefs.SetInt("13783_1st", 30);
		PlayerPrefs.SetInt("13783_2nd", 20);
		PlayerPrefs.SetInt("13783_3rd", 10);
		host.Run("click start");
		host.Run("wait 1.2");
		var ending = Ending.Instance;
		ending.Show(30);
		// A score equal to the saved best is no new record.
		Assert.False(ending.NewRecord.gameObject.activeSelf);
		ending.Show(25);
		ending.Show(5);
		// Show(30) ties first and pushes 20 down to give 30, 30, 20; Show(25) replaces the 20,
		// giving 30, 30, 25; 5 ranks nowhere.
		Assert.Equal(new[] { 30, 30, 25 }, Saved());
		ending.Show(31);
		Assert.True(ending.NewRecord.gameObject.activeSelf);
		Assert.Equal(new[] { 31, 30, 30 }, Saved());
		Assert.Equal(new[] { "31", "30", "30" }, new[] { ending.top1Score.text, ending.top2Score.text, ending.top3Score.text });
	}

	/// <summary>
	/// -1 marks a missing key.
	/// </summary>
	static int[] Saved() => new[] { "1st", "2nd", "3rd" }.Select(k => PlayerPrefs.GetInt("13783_" + k, -1)).ToArray();
}
