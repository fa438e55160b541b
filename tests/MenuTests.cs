/*
 * Drives the main menu scene through text commands sent to the game host, then checks what the
 * host prints back: whether objects are active, label text, transforms and saved preferences. The
 * helpers at the top seed the saved integer store, load the scene, query objects and assert saved
 * values. Every test follows the same order: seed, load, click, then inspect. Some tests first
 * write files into the data folder or streaming assets, because the menu reads them at start.
 * Others load the normal level afterwards to check that menu choices carry into a game.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The main menu "0_NewUI" (its screens and the rules they rest on), run through the host's commands.
public class MenuTests : GameTest
{
	/// <summary>
	/// Returns the host's printout for the object at the path, which tests match by fragments such
	/// as ": active", text="..." or a local position.
	/// </summary>
	string Show(string path) { return Run("show " + path); }

	// what "prefs KEY" prints
	void Saved(string key, int value) { Assert.Contains(key + " = " + value + "\n", Run("prefs " + key)); }

	// saved state as the game saves it, then the menu loaded
	void Menu(params object[] saved)
	{
		// Arguments come as key/value pairs with the key first, while setIntForKey takes the value
		// first. An odd count runs past the array, and a non-string key or non-int value fails the
		// cast.
		for (int i = 0; i < saved.Length; i += 2)
			DB.setIntForKey((int)saved[i + 1], (string)saved[i]);
		// Loading comes after seeding, so the scene's start code reads the seeded values.
		Load("0_NewUI");
	}

	// the plane list opened and ENTRY clicked
	void PickPlane(string entry)
	{
		// Both clicks go in one Run, in order: the plane panel must be open before the grid entry
		// can be clicked.
		Run("click storyUiElements/BtnPlanes", "click PlaneList/Grid/" + entry);
	}

	[Fact]
	public void StartShowsTheMenuSavesTheFirstRunAndPlaysMusic()
	{
		// Nothing is seeded, so the values checked below are the ones the menu writes on a first
		// run.
		Menu();
		Assert.Contains("Anchor/MainScreenPanel: active", Show("Anchor/MainScreenPanel"));
		foreach (string panel in new[] { "PlaneSelection", "StorePanel", "Scores" })
			Assert.Contains("Anchor/" + panel + ": inactive", Show("Anchor/" + panel));
		// With index 5 saved, the plane list test shows Original as the active plane.
		Saved("KEY_FOR_INDEX_OF_SELECTED_PLANE", 5);
		Saved("KEY_FOR_LAUNCH_FIRST_TIME", 1);
		Saved("flurry_data_sumitted", 1);
		Assert.Contains("AudioSource playing MenuMusic", Show("SoundManager"));
	}

	[Fact]
	public void StatsShowTheSavedCounts()
	{
		Menu("KEY_FOR_NO_OF_TOKEN_COINS", 321, "KEY_NO_OF_KAMIGEM", 2, "KEY_FOR_NO_OF_MAGNET_COINS", 3,
			"KEY_FOR_NO_OF_BOOST_COINS", 4, "KEY_FOR_HIGHEST_SCORE_TILL_NOW", 12345, "KEY_FOR_NO_OF_MARKER", 6);
		Assert.Contains("text=\"321\"", Show("Stats/Coin/lblCoin"));
		Assert.Contains("text=\"2\"", Show("Stats/Gem/lblGem"));
		Assert.Contains("text=\"3\"", Show("Stats/Magnet/lblMagnet"));
		Assert.Contains("text=\"4\"", Show("Stats/Speed/lblSpeed"));
		// 12345 appears with a thousands separator, while the smaller counts appear bare.
		Assert.Contains("text=\"12,345\"", Show("Stats/lblScoreCount"));
		Assert.Contains("text=\"6\"", Show("Stats/Marker/lblMarker"));
	}

	[Fact]
	public void PlaneListShowsEveryPlaneTheActiveOneAndTheCards()
	{
		// Water is seeded as unlocked (0) and Fire as locked (1), so their cards can be compared
		// below.
		Menu("KEY_FOR_INDEX_OF_SELECTED_PLANE", 5, "KEY_FOR__PLANE_LOCKED_WATER_PLANE", 0, "KEY_FOR__PLANE_LOCKED_FIRE_PLANE", 1);
		Run("click storyUiElements/BtnPlanes");
		Assert.Contains("MainScreenPanel: inactive", Show("Anchor/MainScreenPanel"));
		Assert.Contains("Anchor/PlaneSelection: active", Show("Anchor/PlaneSelection"));
		// (.|\n)* lets the pattern span lines, so this checks only the order of the entries, not
		// that they are adjacent.
		Assert.Matches("Original(.|\n)*Fire(.|\n)*Water(.|\n)*Spark(.|\n)*Golden", Run("tree PlaneList/Grid"));
		Assert.Contains("local (200, 0, 0)", Show("PlaneList/Grid/Fire"));
		Assert.Contains("Rotation Helper\n    Original", Run("tree PlaneSelection/PlaneDisplay"));
		// The active plane's label is outlined at size 90. The test later shows the unselected
		// style is no effect at size 63.
		Assert.Contains("effect=Outline fontSize=90", Show("PlaneList/Grid/Original/Label"));
		Assert.Contains(": active", Show("Buttons/Selected"));
		// the cards: bought Water marked, locked Fire not; cards beyond the limits hidden
		Assert.Contains("UnlockImage: active", Show("Card6/6Sprite_waterPlane/UnlockImage"));
		Assert.Contains("sprite=\"btn-purchased\"", Show("6Sprite_waterPlane/PurchaseButton/Background"));
		Assert.Contains("UnlockImage: inactive", Show("Card1/1Sprite_firePlane/UnlockImage"));
		Assert.Contains("Card7/Name: inactive", Show("Card7/Name"));

		Run("click PlaneList/Grid/Fire");
		Assert.Contains("effect=Outline fontSize=90", Show("PlaneList/Grid/Fire/Label"));
		Assert.Contains("effect=None fontSize=63", Show("PlaneList/Grid/Original/Label"));
		// Fire is locked, so Buy shows its price of 250, which the two-second waiting rule test
		// undercuts by one.
		Assert.Contains("text=\"Buy 250\"", Show("Buttons/Buy/Label"));
		Assert.Contains("Rotation Helper\n    Fire", Run("tree PlaneSelection/PlaneDisplay"));
		Run("click PlaneList/Grid/Water");
		// Water was seeded unlocked, so it offers Select rather than Buy.
		Assert.Contains("Buttons/Select: active", Show("Buttons/Select"));
		Assert.Contains("Buttons/Buy: inactive", Show("Buttons/Buy"));

		Run("click PlaneSelection/BtnBack");
		Assert.Contains("MainScreenPanel: active", Show("Anchor/MainScreenPanel"));
		Assert.Contains("PlaneSelection: inactive", Show("Anchor/PlaneSelection"));
	}

	[Fact]
	public void SelectSavesThePlaneAndTheNextGameFliesIt()
	{
		Menu("KEY_FOR_INDEX_OF_SELECTED_PLANE", 5, "KEY_FOR__PLANE_LOCKED_BEAST_PLANE", 0);
		PickPlane("Beast");
		Run("click Buttons/Select");
		Assert.Contains("Buttons/Selected: active", Show("Buttons/Selected"));
		// Beast's saved index is 2, and the normal level reads that index to build the player's
		// plane.
		Saved("KEY_FOR_INDEX_OF_SELECTED_PLANE", 2);
		Load(NormalLevel);
		Assert.Contains("plane\n    Beast\n", Run("tree Player/PlaneController"));
	}

	[Fact]
	public void BuyAsksThenTakesThePriceUnlocksAndSelects()
	{
		// Water is not seeded, so it starts locked and must be bought.
		Menu("KEY_FOR_NO_OF_TOKEN_COINS", 1000, "KEY_FOR_NO_OF_MARKER", 4);
		PickPlane("Water");
		Run("click Buttons/Buy");
		Assert.Contains("ConfirmationPopUp: active", Show("Anchor/ConfirmationPopUp"));
		// Declining closes the popup and spends nothing.
		Run("click ConfirmationPopUp/BtnNo");
		Assert.Contains("ConfirmationPopUp: inactive", Show("Anchor/ConfirmationPopUp"));
		Saved("KEY_FOR_NO_OF_TOKEN_COINS", 1000);

		Run("click Buttons/Buy", "click ConfirmationPopUp/BtnYes");
		// 1000 minus 600 left means Water costs 400.
		Saved("KEY_FOR_NO_OF_TOKEN_COINS", 600);
		Saved("KEY_FOR__PLANE_LOCKED_WATER_PLANE", 0);
		// Buying also selects the plane, saving index 6.
		Saved("KEY_FOR_INDEX_OF_SELECTED_PLANE", 6);
		Assert.Contains("Buttons/Selected: active", Show("Buttons/Selected"));
		Run("click PlaneSelection/BtnBack");
		// The stats label shows the new balance after returning to the main screen.
		Assert.Contains("text=\"600\"", Show("Stats/Coin/lblCoin"));
	}

	[Fact]
	public void ScoresFillRefillScrollAndGoBack()
	{
		File.WriteAllText(Path.Combine(DataPath, "facebook_scores.txt"), "4200\n"); // the player's submitted best
		// Scores are 1000 to 6000, out of order against the last field, so the rank checks show
		// that ranking follows the score.
		File.WriteAllText(Path.Combine(DataPath, "facebook_friends.txt"),
			"f1,Ann,1000,1\nf2,Bob,2000,2\nf3,Cy,3000,3\nf4,Di,5000,4\nf5,Ed,6000,5\n");
		Menu();
		Run("click storyUiElements/BtnScores");
		Assert.Contains("Anchor/Scores: active", Show("Anchor/Scores"));
		Assert.Contains("MainScreenPanel: inactive", Show("Anchor/MainScreenPanel"));
		// Before a list is chosen, only the player's best of 4200 fills the first row and the
		// other rows are hidden.
		Assert.Contains("text=\"4200\"", Show("ScrollView/Row0/ScoreLabel"));
		Assert.Contains("Row1: inactive", Show("ScrollView/Row1"));

		Run("click Scores/BtnLeaderboard");
		// 4200 ranks below 6000 and 5000, which puts "You" in the third row.
		Assert.Contains("text=\"You\"", Show("ScrollView/Row2/NameLabel"));
		Run("click Scores/BtnFriends");
		// Friends are listed by score, highest first, so Ed's 6000 fills the top row.
		Assert.Contains("text=\"Ed\"", Show("ScrollView/Row0/NameLabel"));
		// the rows move left; the top one passes ColliderUp and comes back last with the fifth entry
		Run("click Scores/scrollright_button", "frames 30");
		// After 30 frames the view has moved 684 units left.
		Assert.Contains("(local (-684, 0, 0))", Show("Scores/ScrollView"));
		Assert.Contains("text=\"Ann\"", Show("ScrollView/Row0/NameLabel"));
		// Ann has the lowest score, so her rank is 5 even though her line's last field is 1.
		Assert.Contains("text=\"5\"", Show("ScrollView/Row0/RankLabel"));
		// a refill starts again from rank 1 in the top row, the rows and the view where the scene put them
		Run("click Scores/BtnLeaderboard");
		// A refill returns the view to the origin, so the same scroll can be repeated from a known
		// state.
		Assert.Contains("ScrollView: active, at (0, 0, 0)", Show("Scores/ScrollView"));
		Assert.Contains("Row0/RankLabel: active, at (0, 0, 0)", Show("ScrollView/Row0/RankLabel"));
		Assert.Contains("text=\"1\"", Show("ScrollView/Row0/RankLabel"));
		Run("click Scores/scrollright_button", "frames 30");
		Assert.Contains("text=\"5\"", Show("ScrollView/Row0/RankLabel"));

		Run("click Scores/BtnBack");
		Assert.Contains("MainScreenPanel: active", Show("Anchor/MainScreenPanel"));
		Assert.Contains("Anchor/Scores: inactive", Show("Anchor/Scores"));
	}

	[Fact]
	public void ChaseModeShowsTheLoadingProgressThenLoadsTheEndlessScene()
	{
		Menu();
		Run("click chaseUI/BtnChaseMode");
		Assert.Contains("MainScreenPanel: inactive", Show("Anchor/MainScreenPanel"));
		// The first loading step shows 30% on both the label and the bar (0.3). The next frame
		// shows 60%, and after 30 more frames the endless scene is loaded.
		Assert.Contains("text=\"Loading 30%\"", Show("LoadingPanel/Label"));
		Assert.Contains("value=0.3", Show("LoadingPanel/Progress Bar"));
		Assert.Contains("scale (1.13, 1.13, 1.13)", Show("LoadingPanel/LoadingAnim"));
		Run("frames 1");
		Assert.Contains("text=\"Loading 60%\"", Show("LoadingPanel/Label"));
		Run("frames 30");
		Assert.Equal("3.2_EndlessMode", Application.loadedLevelName);
	}

	[Fact]
	public void StoreOpensFromTheMenuAndWhenAGameRunsOutOfAnItem()
	{
		Menu();
		Run("click storyUiElements/BtnStore");
		Assert.Contains("Anchor/StorePanel: active", Show("Anchor/StorePanel"));
		Load(NormalLevel);
		// Starts a beginner run and presses boost with no boosts saved. The test expects that to
		// open the store and pause the game.
		Run("click PanelDifficulty/Beginner", "tap", "wait 3", "click BottomRight/BoostButton");
		Assert.Contains("Anchor/StorePanel: active", Show("Anchor/StorePanel"));
		// Without a System using, Object here is UnityEngine.Object.
		Assert.Equal(GameState.PAUSED, Object.FindObjectOfType<GameLogic>().gameState);
	}

	// a PNG header: width and height are all the stand-in texture reads
	static byte[] Png(int size)
	{
		// (byte)size keeps only the low byte, so sizes above 255 wrap. The zero bytes before it
		// leave each dimension's upper bytes at zero.
		return new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, (byte)size, 0, 0, 0, (byte)size };
	}

	[Fact]
	public void PictureIsTheUserImageElseTheAvatarAndReloadsWhenFetched()
	{
		// The avatar in streaming assets is the fallback picture when no user image is shown.
		string avatar = Path.Combine(Application.streamingAssetsPath, "avatar.png");
		Directory.CreateDirectory(Application.streamingAssetsPath);
		File.WriteAllBytes(avatar, Png(2));
		// The finally block removes the avatar even when an assertion fails, so later tests start
		// without it.
		try
		{
			Menu();
			Assert.Contains("texture=2x2", Show("MainScreenPanel/UserImage"));
			// the service has the player's picture: the menu fetches it at start, keeps it as user.png, and shows it
			string picture = Path.Combine(DataPath, "facebook_me.png");
			File.WriteAllBytes(picture, Png(3));
			Load("0_NewUI");
			Assert.Contains("texture=3x3", Show("MainScreenPanel/UserImage"));
			// The fetched picture is kept byte for byte as user.png.
			Assert.Equal(Png(3), File.ReadAllBytes(Path.Combine(DataPath, "user.png")));
			File.Delete(picture);
			// With the fetched source deleted, a reload still shows 3x3, which is read from the
			// kept user.png.
			Load("0_NewUI");
			Assert.Contains("texture=3x3", Show("MainScreenPanel/UserImage"));
		}
		finally
		{
			File.Delete(avatar);
		}
	}

	[Fact]
	public void WidgetsCountDownSliderDialogAndLayout()
	{
		Menu();
		Assert.Contains("text=\"0\"", Show("CountDown/Label"));
		Run("slide MainScreenPanel/Slider 0.25");
		Assert.Contains("text=\"0.25\"", Show("Slider/Value"));

		// The result text is preset so the test can see that opening the dialog clears it.
		Host.FindPath("Anchor/Dialog/Result").GetComponent<UILabel>().text = "sent";
		Run("click AnchorSocial/BtnDialog");
		Assert.Contains("Anchor/Dialog: active", Show("Anchor/Dialog"));
		Assert.Contains("text=\"\"", Show("Dialog/Result"));
		// While the dialog is open, each of the four main buttons has its collider off.
		foreach (string button in new[] { "chaseUI/BtnChaseMode", "storyUiElements/BtnScores", "storyUiElements/BtnStore", "storyUiElements/BtnPlanes" })
			Assert.Contains("its collider is off", Run("click " + button));
		// The label and input are preset so the test can see that closing the dialog clears both.
		Host.FindPath("Anchor/Dialog/Label").GetComponent<UILabel>().text = "Invite sent";
		Host.FindPath("Anchor/Dialog/Input").GetComponent<UIInput>().value = "ann";
		Run("click Dialog/BtnClose");
		Assert.Contains("Anchor/Dialog: inactive", Show("Anchor/Dialog"));
		Assert.Contains("text=\"\"", Show("Dialog/Label"));
		Assert.Contains("value=\"\"", Show("Dialog/Input"));
		// After the dialog closes, the main buttons accept clicks again.
		Assert.Contains("clicked storyUiElements/BtnStore", Run("click storyUiElements/BtnStore"));

		// These values pin the scaled layout the menu applies at start.
		Assert.Contains("scale (1.18, 1.18, 1.18)", Show("Camera/Anchor"));
		Assert.Contains("scale (0.86, 0.86, 0.86)", Show("Anchor/MainScreenPanel"));
		Assert.Contains("(local (-80, -170, 0))", Show("MainScreenPanel/chaseUI"));
		Assert.Contains("(local (-130, -170, 0))", Show("MainScreenPanel/storyUiElements"));
		Assert.Contains("(local (500, -250, 0))", Show("MainScreenPanel/Sprite_empty"));
		Assert.Contains("scale (1024, 768, 1)", Show("MainScreenPanel/Background"));
		Assert.Contains("scale (1, 1, 1)", Show("MainScreenPanel/Logo"));
		Assert.Contains("relativeOffset=(-0.39, 0)", Show("Camera/AnchorSocial"));
	}

	[Fact]
	public void Rule_TooFewTokensShowTheWaitingPopUpForTwoSecondsAndSpendNothing()
	{
		// 249 is one token short of Fire's price of 250.
		Menu("KEY_FOR_NO_OF_TOKEN_COINS", 249);
		PickPlane("Fire");
		Run("click Buttons/Buy");
		Assert.Contains("WaitingPopUp: active", Show("Anchor/WaitingPopUp"));
		Assert.Contains("ConfirmationPopUp: inactive", Show("Anchor/ConfirmationPopUp"));
		// After two seconds the waiting popup hides itself, and the token count and lock stay
		// unchanged.
		Run("wait 2");
		Assert.Contains("WaitingPopUp: inactive", Show("Anchor/WaitingPopUp"));
		Saved("KEY_FOR_NO_OF_TOKEN_COINS", 249);
		Saved("KEY_FOR__PLANE_LOCKED_FIRE_PLANE", 1);
	}

	[Fact]
	public void Rule_TooFewMarkersLockThePlaneWhateverTheTokens()
	{
		// The 5000 tokens are well above any price, so only the marker count can keep Leaf locked.
		Menu("KEY_FOR_NO_OF_TOKEN_COINS", 5000, "KEY_FOR_NO_OF_MARKER", 1);
		PickPlane("Leaf");
		Assert.Contains("text=\"Locked! 4 Markers Needed\"", Show("Buttons/Buy/Label"));
		Assert.Contains("UIButton isEnabled=false", Show("Buttons/Buy"));
		// The disabled button has its collider off, so the click never reaches the purchase flow.
		Assert.Contains("its collider is off", Run("click Buttons/Buy"));
		Assert.Contains("ConfirmationPopUp: inactive", Show("Anchor/ConfirmationPopUp"));
	}

	[Fact]
	public void Rule_FirstRunDefaultsAreSetOnceAndASavedRunKeepsItsValues()
	{
		Menu();
		// A first run saves Fire as locked.
		Saved("KEY_FOR__PLANE_LOCKED_FIRE_PLANE", 1);
		// what later games save: the tutorial done, Fire bought and flown
		DB.setIntForKey(0, "KEY_FOR_LAUNCH_FIRST_TIME");
		DB.setIntForKey(0, "KEY_FOR__PLANE_LOCKED_FIRE_PLANE");
		DB.setIntForKey(1, "KEY_FOR_INDEX_OF_SELECTED_PLANE");
		Load("0_NewUI");
		Saved("KEY_FOR_LAUNCH_FIRST_TIME", 0);
		Saved("KEY_FOR__PLANE_LOCKED_FIRE_PLANE", 0);
		// A later load keeps every saved value, and Water stays locked from the first run.
		Saved("KEY_FOR__PLANE_LOCKED_WATER_PLANE", 1);
		Run("click storyUiElements/BtnPlanes");
		// Index 1 shows Fire as the active, selected plane.
		Assert.Contains("effect=Outline fontSize=90", Show("PlaneList/Grid/Fire/Label"));
		Assert.Contains("Buttons/Selected: active", Show("Buttons/Selected"));
	}
}
