/*
 * Drives whole player journeys through Start. Each test boots afresh with Play, adds commands with
 * Then, and asserts on four things: the text printed since the previous call, the active scene's
 * name, components found by name, and PhotonNetwork's state. Then clears the text it returns, so
 * each printed string holds only its own step's output. Static state outlives a boot, such as the
 * score list behind dreamloLeaderBoard, and Start turns off parallel runs so that boots never
 * overlap.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Start;

/// <summary>
/// One test a job of the game, driven through the start.
/// </summary>
public class JobTests
{
	[Fact]
	public void StartShowsSplashAndPromptThenReachesTheLobby ()
	{
		// Half a second in, the splash and the nickname prompt are both up, an interstitial has
		// been asked for, and the lobby on region eu, index 0 of the dropdown, is joined.
		string printed = Play ("wait 0.5", "show");
		Assert.True (Find<Image> ("splashImage").gameObject.activeSelf);
		Assert.True (Find<Image> ("InsertNickName").gameObject.activeSelf);
		Assert.Contains ("ad: interstitial Default", printed);
		Assert.Contains ("netStatus: Ping=0 Room=False Lobby=True State=JoinedLobby Region=eu", printed);
		Assert.Contains ("regions: 0 eu", printed);
		Then ("wait 2.5", "click GoOptions", "wait 0.1", "click backMainMenu", "wait 0.1");
		// After the splash time and a round trip through options, neither image is found any more.
		Assert.Empty (Object.FindObjectsOfType<Image> ().Where (i => i.name == "splashImage" || i.name == "InsertNickName"));
	}

	[Fact]
	public void NicknameIsKeptAndAnEmptyOneBlocksQuickMatchAndFindGame ()
	{
		// With no nickname typed, both buttons refuse and print the warnings, and the menu stays
		// on screen outside any room.
		string printed = Play ("click QuickMatch", "click GoFindGame", "wait 1");
		Assert.Contains ("Invalid Nickname", printed);
		Assert.Contains ("Choose a valid nickName!", printed);
		Assert.Equal ("MainMenu", Scene ());
		Assert.False (PhotonNetwork.inRoom);
		// The brackets in the printed line show the nickname exactly, so this checks it survived
		// the reload of MainMenu unchanged.
		printed = Then ("type nickname Alice", "click GoOptions", "wait 0.1", "click backMainMenu", "wait 0.1", "show");
		Assert.Contains ("nickname: [Alice]", printed);
	}

	[Fact]
	public void CarChoiceMovesWithinTheRangeAndTheFlagAndShowroomFollow ()
	{
		// backCar at the first car stays on 0, and the two nextCar clicks give 0, 1, 2, so both
		// the flag and the showroom texture point at car 2.
		string printed = Play ("click backCar", "click nextCar", "click nextCar", "show");
		Assert.Contains ("countryFlag: sprite flag2 fill 1", printed);
		Assert.Equal ("car2", Find<MeshRenderer> ("CarMiniBody").material.mainTexture.name);
		Find<MainMenu> ("MainMenu").rotativeCarSelection = true;
		// With wrapping on, three backCar clicks from 2 go 1, 0, 23. The next click then wraps 23
		// back to 0.
		printed = Then ("click backCar", "click backCar", "click backCar", "show");
		Assert.Contains ("countryFlag: sprite flag23 fill 1", printed);
		printed = Then ("click nextCar", "show");
		Assert.Contains ("countryFlag: sprite flag0 fill 1", printed);
	}

	[Fact]
	public void RegionPickReconnectsAndStaysPreferred ()
	{
		// Picking dropdown index 2 reconnects to asia, and the printed text keeps its own
		// spelling.
		string printed = Play ("pick regions 2", "wait 0.5", "show");
		Assert.Contains ("Connecting to regino=asia", printed);
		Assert.Contains ("Region=asia", printed);
		printed = Then ("click Training", "wait 0.1", "click BackMainMenu", "wait 0.1", "show");
		Assert.Contains ("Trying to Connect best region", printed);
		// The new menu's dropdown echoes the region connected, which starts no other connection.
		Assert.DoesNotContain ("Connecting to regino", printed);
		Assert.Contains ("Region=asia", printed);
		Assert.Contains ("regions: 2 asia", printed);
	}

	[Fact]
	public void OptionsKeepAutoTargetAndSwitchSound ()
	{
		// Both toggles are set before leaving options. The second visit then shows autoTargetBoost
		// still on and a click sound played at volume 0.
		Play ("click GoOptions", "wait 0.1", "toggle autoTargetBoost on", "toggle allowSound off", "click backMainMenu", "wait 0.1");
		Assert.Equal ("MainMenu", Scene ());
		string printed = Then ("click GoOptions", "wait 0.1", "show");
		Assert.Contains ("sound: onclickbutton play (volume 0)", printed);
		Assert.Contains ("autoTargetBoost: on", printed);
	}

	[Fact]
	public void LeaderboardListsScoresHighestFirstWithFlags ()
	{
		Play ();
		// Scores other players published.
		dreamloLeaderBoard.GetSceneDreamloLeaderboard ().AddScore ("Yan", 3, 0, "7");
		dreamloLeaderBoard.GetSceneDreamloLeaderboard ().AddScore ("Zed", 9, 0, "4");
		string printed = Then ("click leaderboard", "wait 0.1", "show");
		Assert.Equal ("LeaderBoard", Scene ());
		// Zed's index must lie between 0 and Yan's. A missing Zed gives -1 and fails, and so does
		// Yan printed before Zed.
		Assert.InRange (printed.IndexOf (": Zed 9"), 0, printed.IndexOf (": Yan 3"));
		// flag4 matches the short text 4 given with Zed's score.
		Assert.Contains ("sprite flag4", printed);
		Then ("click BackMainMenu", "wait 0.1");
		Assert.Equal ("MainMenu", Scene ());
	}

	[Fact]
	public void CreateGameMakesANamedRoomForTwoWithItsPingAndTimer ()
	{
		// The first createGame has no game name, so no room is made.
		string printed = Play ("type nickname Alice", "click GoCreateGame", "wait 0.1", "click createGame", "wait 0.1");
		Assert.Contains ("Cant creaate room, empty room name", printed);
		Assert.False (PhotonNetwork.inRoom);
		// Timer index 1 is read back as 120 seconds once a second player joins.
		Then ("type gameName Arena", "pick gameTimer 1", "click createGame", "wait 0.1");
		Assert.Equal ("WaitPlayer", Scene ());
		Assert.Equal ("Arena", PhotonNetwork.room.name);
		Assert.Equal (2, PhotonNetwork.room.maxPlayers);
		// The room's Ping property is 0, as in the netStatus line of the first test.
		Assert.Equal (0, PhotonNetwork.room.customProperties ["Ping"]);
		printed = Then ("peer Bob join Arena", "wait 0.1");
		Assert.Contains ("MatimeGame read from props=120", printed);
	}

	[Fact]
	public void FindGameListsRoomsJoinsOneAndGoesBack ()
	{
		string printed = Play ("type nickname Alice", "peer Carol create Cup Ping=42", "click GoFindGame", "wait 0.1", "show");
		Assert.Contains ("Row0: Cup 42", printed);
		// Bowl shows up as row 1 within two seconds without reopening the screen, so the list
		// refreshes while it is shown.
		printed = Then ("peer Dan create Bowl Ping=7", "wait 2", "show");
		Assert.Contains ("Row1: Bowl 7", printed);
		Then ("click backMainMenu", "wait 0.1");
		Assert.Equal ("MainMenu", Scene ());
		// Reopening keeps the same order, and joining Bowl, where Dan already waits, goes straight
		// to the match.
		Then ("click GoFindGame", "wait 0.1", "click Row1", "wait 0.1");
		Assert.Equal ("Bowl", PhotonNetwork.room.name);
		Assert.Equal ("Game", Scene ());
	}

	[Fact]
	public void QuickMatchJoinsAnOpenRoomElseMakesOne ()
	{
		// With no open room, QuickMatch makes one named after the nickname plus " Game" and waits
		// there.
		Play ("type nickname Alice", "click QuickMatch", "wait 0.5");
		Assert.Equal ("Alice Game", PhotonNetwork.room.name);
		Assert.StartsWith ("WaitPlayer", Scene ());
		// Play reboots, so this run starts again from the menu, now with Bob's open room to join.
		Play ("type nickname Alice", "peer Bob create Open", "click QuickMatch", "wait 0.5");
		Assert.Equal ("Open", PhotonNetwork.room.name);
		Assert.Equal ("Game", Scene ());
	}

	[Fact]
	public void TrainingIsAnOfflineMatchAlone ()
	{
		string printed = Training () + Then ("show");
		Assert.True (PhotonNetwork.offlineMode);
		Assert.Equal ("Game", Scene ());
		// The trailing space keeps the match to the end of the score pair.
		Assert.Contains ("scoreBoard: Alice 0 x 0 ", printed);
		// Offline, the ball belongs to player 1, the local one, and a single car is spawned.
		Assert.Contains ("Ball: owner 1 mine", printed);
		Assert.Single (Object.FindObjectsOfType<NetCar> ());
	}

	[Fact]
	public void WaitingScreenOpensTheMatchOnceTheRoomIsFull ()
	{
		// Two seconds of waiting alone doesn't leave WaitPlayer. Only the second player's arrival
		// does.
		Play ("type nickname Alice", "click GoCreateGame", "wait 0.1", "type gameName Arena", "click createGame", "wait 2");
		Assert.Equal ("WaitPlayer", Scene ());
		Then ("peer Bob join Arena", "wait 0.1");
		Assert.Equal ("Game", Scene ());
	}

	[Fact]
	public void MatchCountsDownDrivesScoresAndEndsOnTime ()
	{
		// Half a second after creation the countdown is still running and the car is disabled.
		Play ("type nickname Alice", "click Training", "wait 0.1", "type gameName P", "click createGame", "wait 0.5");
		ControllerCar car = Find<ControllerCar> ("Car");
		Assert.False (car.enabled);
		Assert.Contains ("count: 1", Then ("show"));
		// After the countdown, one second of full throttle has enabled the car and left it between
		// 0 and 9 along z.
		Then ("wait 4", "touch Steer.Vertical 1", "wait 1");
		Assert.True (car.enabled);
		Assert.InRange (car.transform.position.z, 0, 9);
		// A ball at z -28 scores for Alice, the server side, and prints the goal banner.
		string printed = Then ("move Ball 0 1 -28", "wait 0.1", "show");
		Assert.Contains ("scoreBoard: Alice 1 x 0 ", printed);
		Assert.Contains ("goaal: Goooooal Alice", printed);
		Assert.Contains ("timer: 00:05", printed);
		// The rest of the minute ends the match with the server as winner, and three seconds later
		// the EndGame scene loads.
		printed = Then ("wait 57");
		Assert.Contains ("Game TeamWinner=Server", printed);
		Then ("wait 3");
		Assert.Equal ("EndGame", Scene ());
	}

	[Fact]
	public void EndScreenShowsTheScoreAndPublishesItOnline ()
	{
		Online ("Erin");
		// One goal for Erin, then 64 seconds, runs the one-minute match to the end screen.
		string printed = Then ("move Ball 0 1 -28", "wait 64", "show");
		Assert.Contains ("winText: Erin 1 x Bob 0", printed);
		Assert.Contains ("ad: EndGameAd shown", printed);
		// Leaving shows the quit ad and leaves the room. Erin's score then appears on the
		// leaderboard, unlike the offline case in MatchRules.
		printed = Then ("click BackMainMenu", "wait 0.1", "click leaderboard", "wait 0.1", "show");
		Assert.Contains ("ad: QuitGameAd shown", printed);
		Assert.Contains ("OnLeftRoom", printed);
		Assert.Contains (": Erin 1", printed);
	}

	[Fact]
	public void LostConnectionGoesBackToTheMenu ()
	{
		Online ("Alice");
		// After the drop the menu loads and the lobby is joined again.
		string printed = Then ("drop", "wait 0.1");
		Assert.Contains ("Disconnected!!!!!!!!!!!!!!", printed);
		Assert.Equal ("MainMenu", Scene ());
		Assert.True (PhotonNetwork.insideLobby);
	}

	[Fact]
	public void SoundsAndBannersFollowTheirEvents ()
	{
		// Clicks play at volume 1 while sound is allowed, and the find-game banner is shown on
		// entry and hidden on leaving.
		string printed = Play ("wait 7", "type nickname Alice", "click GoFindGame", "wait 0.1", "click backMainMenu", "wait 0.1");
		Assert.Contains ("sound: onclickbutton play (volume 1)", printed);
		Assert.Contains ("ad: FindGameAd shown", printed);
		Assert.Contains ("ad: FindGameAd hidden", printed);
		// The car placed near the ball's spawn hits it. The ball moved to z 28 then scores, which
		// plays the crowd sound.
		printed = Then ("click Training", "wait 0.1", "type gameName P", "click createGame", "wait 4.5", "move Car 0 0.25 1", "wait 0.1", "move Ball 0 1 28", "wait 0.1");
		Assert.Contains ("sound: backgroundWhilePlaying play", printed);
		Assert.Contains ("sound: hitBall play", printed);
		Assert.Contains ("sound: crowdOnGoal play", printed);
	}

	[Fact]
	public void BallGoesToTheNearestCarAndOwnershipIsHandedOverOnRequestButNeverACar ()
	{
		Online ("Alice");
		// The cars stand as far from the ball, on their spawn points: on a tie the client car wins.
		Assert.Equal (2, Find<PhotonView> ("Ball").owner.ID);
		// Once Alice's car is nearest the ball, ownership moves to her within 1.5 seconds.
		Then ("move Car 0 0.25 1", "wait 1.5");
		Assert.True (Find<PhotonView> ("Ball").isMine);
		// Bob's request for the ball is granted, while his request for Alice's car leaves it with
		// her.
		Then ("peer Bob take Ball", "peer Bob take Car");
		Assert.Equal (2, Find<PhotonView> ("Ball").owner.ID);
		Assert.True (Find<PhotonView> ("Car").isMine);
	}

	[Fact]
	public void ShowroomTurnsAndRetexturesAndHelpersWork ()
	{
		// Messages are sent by object name, and the second of waiting lets the showroom turn.
		Play ("send ShowBall SelectBall 2", "send SoccerCarManager TurnOffAllShadows", "wait 1");
		Assert.NotEqual (0, Find<Transform> ("carmini").eulerAngles.y);
		Assert.NotEqual (0, Find<Transform> ("SpotBall").eulerAngles.y);
		Assert.Equal ("ball2", Find<MeshRenderer> ("football").material.mainTexture.name);
		Assert.All (Object.FindObjectsOfType<Renderer> (), r => Assert.False (r.receiveShadows));
		Then ("type nickname Alice", "click GoFindGame", "wait 0.1");
		Assert.NotNull (Object.FindObjectOfType<dreamloLeaderBoard> ());
		// Entering find game creates the leaderboard object, and the loading background has
		// turned.
		Assert.NotEqual (0, SoccerCarManager.instance.soccerCarManagerUI.backgroundLoading.transform.eulerAngles.z);
	}
}
