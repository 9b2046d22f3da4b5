// Stand-in for the Nemesis platform SDK; the game server is not rebuilt, this answers locally as it would.
using System;
using UnityEngine;

namespace MMGameCommCS {
	// The SDK's transport namespace; the game imports it and uses nothing from it.
	internal static class Placeholder {
	}
}

public static class Nemesis {
	public static event Action OnGameModeChanged;
	public static event Action<int, string, int, string> OnGameJoined;
	public static event Action<int> OnSeedArrived;
	public static event Action<int> OnGameStarted;
	public static event Action<int, int, bool> OnOpponentStateChanged;
	public static event Action OnOpponentPressedReady;
	public static event Action OnPlayerPressedReady;
	public static event Action OnGameOver;

	const int LocalUserID = 1;
	const int OpponentUserID = 2;

	static int lastScore;
	static bool lastScoreIsFinal;
	static int opponentScore;
	static bool clientIsLoaded;
	static MatchClock clock;

	/// <summary>What the platform does when it launches the game: it reports the mode from
	/// NEMESIS_MODE (SINGLEPLAYER when unset) and, in a multiplayer match, joins the player to it.</summary>
	public static void Launch() {
		string mode = Environment.GetEnvironmentVariable("NEMESIS_MODE");
		Data.GameMode = string.IsNullOrEmpty(mode)
			? Data.NemesisGameMode.SINGLEPLAYER
			: (Data.NemesisGameMode)Enum.Parse(typeof(Data.NemesisGameMode), mode, true);
		OnGameModeChanged?.Invoke();
		if (Data.GameMode == Data.NemesisGameMode.MULTIPLAYER) {
			OnGameJoined?.Invoke(LocalUserID, Data.GetPlayersData(0).nick, OpponentUserID, Data.GetPlayersData(1).nick);
		}
		// A client that reported itself loaded before the launch gets its game now.
		if (clientIsLoaded) {
			clientLoaded();
		}
	}

	/// <summary>Asks the server for a shared seed in [min, max]; it arrives through OnSeedArrived.
	/// NEMESIS_SEED fixes it.</summary>
	public static void getSeed(int min, int max) {
		if (Data.GameMode != Data.NemesisGameMode.MULTIPLAYER) {
			return;
		}
		string fixedSeed = Environment.GetEnvironmentVariable("NEMESIS_SEED");
		int seed = string.IsNullOrEmpty(fixedSeed)
			? new System.Random().Next(min, max + 1)
			: Math.Clamp(int.Parse(fixedSeed), min, max);
		OnSeedArrived?.Invoke(seed);
	}

	/// <summary>The client has built its level: the server starts its timed game (in MULTIPLAYER,
	/// the match against the opponent) of NEMESIS_GAME_TIME seconds (120 when unset).</summary>
	public static void clientLoaded() {
		clientIsLoaded = true;
		if (Data.GameMode == Data.NemesisGameMode.NONE || Data.GameIsRunning) {
			return;
		}
		string gameTime = Environment.GetEnvironmentVariable("NEMESIS_GAME_TIME");
		Data.GameTime = string.IsNullOrEmpty(gameTime) ? 120f : float.Parse(gameTime, System.Globalization.CultureInfo.InvariantCulture);
		Data.RemainingTimeRaw = Data.GameTime;
		Data.GetPlayersData(0).isWon = 0;
		Data.GetPlayersData(1).isWon = 0;
		lastScore = 0;
		lastScoreIsFinal = false;
		opponentScore = 0;
		Data.GameIsRunning = true;
		if (clock == null) {
			GameObject clockObject = new GameObject("NemesisMatchClock");
			UnityEngine.Object.DontDestroyOnLoad(clockObject);
			clock = clockObject.AddComponent<MatchClock>();
		}
		// Both players have loaded, so both are ready and the match starts.
		OnPlayerPressedReady?.Invoke();
		OnOpponentPressedReady?.Invoke();
		OnGameStarted?.Invoke(0);
	}

	/// <summary>Reports the local score; the last one counts when the match ends.</summary>
	public static void sendScore(int score, int elapsedSeconds, int isFinal) {
		if (!Data.GameIsRunning || lastScoreIsFinal) {
			return;
		}
		lastScore = score;
		lastScoreIsFinal = isFinal != 0;
	}

	/// <summary>The last score the game sent, as the server holds it.</summary>
	public static int LastScore {
		get { return lastScore; }
	}

	/// <summary>The opponent's score, and whether the opponent has finished, as the server relays them
	/// during a match with the match time; the last score counts when the match ends.</summary>
	public static void SetOpponentScore(int score, bool finished) {
		if (!Data.GameIsRunning) {
			return;
		}
		opponentScore = score;
		OnOpponentStateChanged?.Invoke(score, (int)(Data.GameTime - Data.RemainingTimeRaw), finished);
	}

	/// <summary>Test-only: forgets the mode, the match, the scores and every subscriber.</summary>
	public static void Reset() {
		OnGameModeChanged = null;
		OnGameJoined = null;
		OnSeedArrived = null;
		OnGameStarted = null;
		OnOpponentStateChanged = null;
		OnOpponentPressedReady = null;
		OnPlayerPressedReady = null;
		OnGameOver = null;
		if (clock != null) {
			UnityEngine.Object.Destroy(clock.gameObject);
		}
		clock = null;
		lastScore = 0;
		lastScoreIsFinal = false;
		opponentScore = 0;
		clientIsLoaded = false;
		Data.Reset();
	}

	static void EndMatch() {
		Data.RemainingTimeRaw = 0;
		Data.GameIsRunning = false;
		int local = lastScore > opponentScore ? 1 : lastScore == opponentScore ? 2 : 0;
		Data.GetPlayersData(0).isWon = local;
		Data.GetPlayersData(1).isWon = local == 2 ? 2 : 1 - local;
		OnGameOver?.Invoke();
	}

	// The server's match clock, counting down with game time.
	class MatchClock : MonoBehaviour {
		void Update() {
			if (!Data.GameIsRunning) {
				return;
			}
			Data.RemainingTimeRaw -= Time.deltaTime;
			if (Data.RemainingTimeRaw <= 0) {
				EndMatch();
			}
		}
	}

	public class PlayerData {
		public string nick;
		// 1 won, 2 draw, 0 lost.
		public int isWon;

		public PlayerData(string nick) {
			this.nick = nick;
		}
	}

	public static class Data {
		public enum NemesisGameMode { NONE, SINGLEPLAYER, PRACTICE, MULTIPLAYER }

		static readonly PlayerData[] players = { new PlayerData("Player"), new PlayerData("Opponent") };

		public static NemesisGameMode GameMode { get; internal set; }
		public static float GameTime { get; internal set; }
		public static float RemainingTimeRaw { get; internal set; }
		public static bool GameIsRunning { get; internal set; }
		public static int RandomSeed { get; set; }
		public static bool IsRandomSeedArrived { get; set; }

		public static int UserID {
			get { return LocalUserID; }
		}

		// Both stand-in players have the platform's starting skill.
		public static int AverageSkill {
			get { return 1500; }
		}

		public static PlayerData GetPlayersData(int index) {
			return players[index];
		}

		internal static void Reset() {
			GameMode = NemesisGameMode.NONE;
			GameTime = 0;
			RemainingTimeRaw = 0;
			GameIsRunning = false;
			RandomSeed = 0;
			IsRandomSeedArrived = false;
			players[0].isWon = 0;
			players[1].isWon = 0;
		}
	}
}
