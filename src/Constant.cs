/// <summary>
/// Holds the game-state codes, 0 through 8, compared against Player.gameState, plus the "Player"
/// string; the fields are static but not readonly.
/// </summary>
public static class Constant
{
    public static int State_Pause = 0;
    public static string Player = "Player";
    public static int State_Reset = 8; 
    public static int State_Normal = 1;
    public static int State_Gameover = 2;
    public static int State_Ready = 3;
    public static int State_Loding = 4;
    public static int State_Select = 5;
    public static int State_Main = 6;
    public static int State_Score = 7;
    
}
