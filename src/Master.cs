/*
 * Holds game mode and state as statics, with their previous values and two display flags; Start
 * and Update do nothing.
 */
using UnityEngine;

public enum SourceType
{
    Internet,
    MyCoupon,
    Friend
}

public class Master : MonoBehaviour
{
    public static GameMode gameMode = GameMode.NormalRun;

    public static GameMode preGameMode;

    public static GameState preGameState = GameState.Pause;

    public static GameState gameState;

	public static bool showXiaobai;
	public static bool showMonkey;

    void Start()
    {
    }

    void Update()
    {
    }
}
