/*
 * Checks the rules behind the jobs. The property helpers fall back to PlayerPrefs outside a room,
 * rooms refuse full or taken names, and the match follows rules for goals, jumps, fuel, spawns,
 * boost aiming, the camera and publishing. Each test boots through Start and asserts on the
 * printed text, the scene and found components.
 */
using UnityEngine;
using Xunit;
using static Start;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class PropertyRules
{
	[Fact]
	public void GameTimerFallsBackToPrefsTextAndUnsetNicknamesReadEmpty ()
	{
		Play ();
		// With nothing set, the nickname reads as empty text and the timer as 0.
		Assert.Equal ("", SoccerCarProperties.GetLocalNickName ());
		Assert.Equal (0, SoccerCarProperties.GetGameTimer ());
		// Outside a room the timer is stored in PlayerPrefs as text, so 180 is written as "180"
		// and parsed back.
		SoccerCarProperties.SetGameTimer (180);
		Assert.Equal ("180", PlayerPrefs.GetString ("GameTimer"));
		Assert.Equal (180, SoccerCarProperties.GetGameTimer ());
		Then ("type nickname Alice", "click QuickMatch", "wait 0.1");
		// Inside the QuickMatch room, 90 reads back while PlayerPrefs still holds "180", so the
		// in-room value is kept elsewhere. No second player has joined, so the client nickname is
		// empty.
		SoccerCarProperties.SetGameTimer (90);
		Assert.Equal (90, SoccerCarProperties.GetGameTimer ());
		Assert.Equal ("180", PlayerPrefs.GetString ("GameTimer"));
		Assert.Equal ("", SoccerCarProperties.GetClientNickName ());
	}

	[Fact]
	public void NetManagerHelpersOutsideARoomAndForUnknownPlayers ()
	{
		Play ();
		// Outside a room an unset property reads as the type's default, 0, and setting one writes
		// its text form to PlayerPrefs.
		Assert.Equal (0, NetManager.GetRoomProperty<int> ("ServerScore"));
		NetManager.SetRoomProperty ("ServerScore", 4);
		Assert.Equal ("4", PlayerPrefs.GetString ("ServerScore"));
		// Player 99 doesn't exist, so the set leaves nothing to read back and the lookup gives
		// null.
		NetManager.SetPlayerProperty ("NickName", "Ghost", 99);
		Assert.Null (NetManager.GetPlayerProperty<string> ("NickName", 99));
		Assert.Null (NetManager.GetPhotonPlayer (99));
	}
}

public class RoomRules
{
	[Fact]
	public void FullRoomAndTakenNameAreRefused ()
	{
		// Dan's join fills Cup at two players. Alice's join is then refused, and after six seconds
		// she is still on FindGame.
		string printed = Play ("type nickname Alice", "peer Carol create Cup Ping=1", "peer Dan join Cup", "click GoFindGame", "wait 0.1", "click Row0", "wait 6");
		Assert.Contains ("OnPhotonJoinRoomFailed", printed);
		Assert.Contains ("Failed to find game", printed);
		Assert.Equal ("FindGame", Scene ());
		// Cup is still in use, so creating a room of that name fails and Alice stays outside any
		// room.
		printed = Then ("click backMainMenu", "wait 0.1", "click GoCreateGame", "wait 0.1", "type gameName Cup", "click createGame", "wait 6");
		Assert.Contains ("OnPhotonCreateRoomFailed", printed);
		Assert.Contains ("failed to create room", printed);
		Assert.False (PhotonNetwork.inRoom);
	}

	[Fact]
	public void QuickMatchRoomLeftToTheOtherPlayerIsListedWithItsPing ()
	{
		// Alice quits her own QuickMatch room after Bob joins. The room stays listed under her
		// room name with ping 0, and nothing printed contains "error".
		Play ("type nickname Alice", "click QuickMatch", "wait 0.1", "peer Bob join Alice Game", "wait 0.1", "click quit", "wait 0.1");
		string printed = Then ("click GoFindGame", "wait 0.1", "show");
		Assert.DoesNotContain ("error", printed);
		Assert.Contains ("Row0: Alice Game 0", printed);
	}
}

public class MatchRules
{
	[Fact]
	public void GoalsAreIgnoredWhileTheGatesAreClosed ()
	{
		Training ();
		// The first goal, at z -28, counts. The second, a tenth of a second later at z 28, is
		// refused while the gates are closed.
		string printed = Then ("move Ball 0 1 -28", "wait 0.1", "move Ball 0 1 28", "wait 0.1", "show");
		Assert.Contains ("Gate: not Allowed goal!", printed);
		Assert.Contains ("scoreBoard: Alice 1 x 0 ", printed);
		// Six seconds on, the ball is back on its spawn point and the gates are open again, so a
		// goal at z 28 counts for the other side, 1 x 1.
		Then ("wait 6");
		Assert.Equal (Find<Transform> ("spawnBall").position, Find<Transform> ("Ball").position);
		printed = Then ("move Ball 0 1 28", "wait 0.1", "show");
		Assert.Contains ("scoreBoard: Alice 1 x 1 ", printed);
	}

	[Fact]
	public void JumpLiftsTheCarOnlyFromTheGround ()
	{
		Training ();
		Transform car = Find<Transform> ("Car");
		// From the ground, 0.3 seconds of jump lifts the car above y 1.
		Then ("touch Jump 1", "wait 0.3");
		Assert.True (car.position.y > 1);
		// After landing, the car is placed in the air at y 5. The jump there gives no lift, so the
		// car ends below 5.
		Then ("touch Jump 0", "wait 3", "move Car 0 5 10", "wait 0.1", "touch Jump 1", "wait 0.3");
		Assert.True (car.position.y < 5);
	}

	[Fact]
	public void FuelIsTakenOnceAWhileAndKeptWithinZeroAndOne ()
	{
		Training ();
		ControllerCar car = Find<ControllerCar> ("Car");
		// The car visits the fuel point at x 8 twice, with a tenth of a second away in between,
		// and only one pickup sound plays. The tank then sits at its top value of 1.
		string printed = Then ("move Car 8 0.25 0", "wait 0.1", "move Car 0 0.25 10", "wait 0.1", "move Car 8 0.25 0", "wait 0.1");
		Assert.Single (printed.Split ('\n'), line => line.StartsWith ("sound: onTakeFuel"));
		Assert.Equal (1, car.boostFuel);
		// With no recovery and a cost of 100, half a second of boost empties the tank to exactly
		// 0, not below, and stops the boost sound.
		car.boostRecovery = 0;
		car.boostCost = 100;
		printed = Then ("touch Boost 1", "wait 0.5");
		Assert.Equal (0, car.boostFuel);
		Assert.Contains ("sound: onBoost stop", printed);
	}

	[Fact]
	public void EachCarStartsOnItsOwnersSideWithItsOwnersModel ()
	{
		// Alice picks car 2 before creating the room, and Bob keeps the first car.
		Play ("type nickname Alice", "click nextCar", "click nextCar", "click GoCreateGame", "wait 0.1", "type gameName Arena",
			"click createGame", "wait 0.1", "peer Bob join Arena", "wait 0.1", "peer Bob spawn Car 5 0.25 -10", "wait 0.1");
		Game game = Find<Game> ("Game");
		// Each car stands on its side's spawn point and wears its owner's texture, car2 for the
		// server and car0 for the client.
		Assert.Equal (game.ReSpawnServer.position, game.serverCar.transform.position);
		Assert.Equal (game.ReSpawnClient.position, game.clientCar.transform.position);
		Assert.Equal ("car2", game.serverCar.transform.FindChild ("carmini/CarMiniBody").GetComponent<MeshRenderer> ().material.mainTexture.name);
		Assert.Equal ("car0", game.clientCar.transform.FindChild ("carmini/CarMiniBody").GetComponent<MeshRenderer> ().material.mainTexture.name);
	}

	[Fact]
	public void BoostTurnsTheCarToTheBallWhenAutoTargetIsOn ()
	{
		// With autoTargetBoost on, 0.3 seconds of boost turns the car to a yaw between 89 and 91
		// degrees, toward the ball placed at x 10, z 10.
		Play ("click GoOptions", "wait 0.1", "toggle autoTargetBoost on", "click backMainMenu", "wait 0.1", "click Training", "wait 0.1",
			"type gameName P", "click createGame", "wait 4.5", "move Ball 10 0.5 10", "touch Boost 1", "wait 0.3");
		Assert.InRange (Find<Transform> ("Car").eulerAngles.y, 89, 91);
	}

	[Fact]
	public void CameraAndBallMarkerFollowAndQuitLeavesForTheMenu ()
	{
		Training ();
		Then ("move Ball 3 4 5", "wait 0.1");
		// The camera follows the car and stays between 1 and 12 units from it. The marker shares
		// the ball's x position and is scaled up.
		Assert.Equal (Find<Transform> ("Car"), Find<SmoothFollow> ("Main Camera").target);
		Assert.InRange (Vector3.Distance (Find<Transform> ("Main Camera").position, Find<Transform> ("Car").position), 1, 12);
		Transform marker = Find<Transform> ("BallMarker");
		Assert.Equal (Find<Transform> ("Ball").position.x, marker.position.x);
		Assert.True (marker.localScale.x > 1);
		// Quit leaves the room and loads the menu.
		Then ("click quit", "wait 0.1");
		Assert.Equal ("MainMenu", Scene ());
		Assert.False (PhotonNetwork.inRoom);
	}

	[Fact]
	public void OfflineEndScreenPublishesNothing ()
	{
		// Timer index 0 with 66 seconds of waiting reaches the end screen of the offline match,
		// and Olga's score then stays off the leaderboard.
		Play ("type nickname Olga", "click Training", "wait 0.1", "type gameName P", "pick gameTimer 0", "click createGame", "wait 66",
			"click BackMainMenu", "wait 0.1", "click leaderboard", "wait 0.1");
		Assert.Equal ("LeaderBoard", Scene ());
		Assert.DoesNotContain ("Olga", Then ("show"));
	}
}
