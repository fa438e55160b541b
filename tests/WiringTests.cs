using UnityEngine;
using Xunit;

// Messages and references the scripts hand on, each through the job that needs it.
public class WiringTests : GameTest
{
	// Player.ActivateSpeedBoost broadcasts "PlayerMessage.SPEED_BOOST_USED"
	[Fact]
	public void UsingABoostReachesTheAnalytics()
	{
		// One boost coin, so pressing B spends it and the count drops to 0.
		SavedAfterFirstGame("KEY_FOR_NO_OF_BOOST_COINS", 1);
		Load(NormalLevel);
		Run(StartBeginnerRun);
		Assert.Contains("[Answers stand-in] LogCustom Speed Coin Used", Run("key B"));
		Assert.Contains("text=\"0\"", Run("show BottomRight/Boost/BoostCountLabel"));
	}

	// UiManager hands the game-over panel its _storePanel
	[Fact]
	public void TheGameOverStoreButtonOpensTheStoreAndClosesThePanel()
	{
		const string Panel = "PanelGameOverSorry(Clone)";
		SavedAfterFirstGame();
		Load(NormalLevel);
		Run(StartBeginnerRun);
		Land();
		// Landed and then idle, the run ends on the time limit and shows the sorry panel.
		Run("wait 25"); // out of time
		Assert.Contains(": active", Run("show " + Panel));
		Assert.Contains(": inactive", Run("show StorePanel"));
		Run("click " + Panel + "/BtnStore");
		Assert.Contains(": active", Run("show StorePanel"));
		Assert.Contains(": inactive", Run("show " + Panel));
	}

	// ClosePass.OnTriggerExit reports the pass to Player.SetItemPickedUp; the score isn't shown
	[Fact]
	public void AClosePassWithoutACrashScoresTen()
	{
		Load(NormalLevel);
		Run(StartBeginnerRun);
		Run("wait 6.9"); // about 112 m: past the marker, before the close-pass zone at 120 m
		Player player = GameObject.Find("Player").GetComponent<Player>();
		int before = player.score;
		// One more second takes the plane through the close-pass zone without reaching the
		// obstacle, which earns exactly 10.
		Run("wait 1"); // through the zone, still short of the obstacle at 150 m
		Assert.Equal(before + 10, player.score);
	}
}
