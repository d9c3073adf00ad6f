/// <summary>
/// State kept across scenes: the chosen map and level, the volume, and the flags that the level,
/// the menus and the enemies share.
/// </summary>
public class MyDefine {

	public static float volumn = 1f;
	
	public static int nowLevel = 1;
	public static int mapID = 1;
	
	public static int panelID = 0;
	
	public static bool isFightStart = false;
	public static bool isStoped = false;
	public static bool isShowExitPanel = false;
	public static bool sceneMusicOn = true;
	public static bool isBack = false;
	public static bool isMapBlocksShowed = false;
	public static bool isBuying = false;
}
