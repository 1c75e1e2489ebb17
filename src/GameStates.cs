/// <summary>
/// States of GameController. START comes first, as the controller starts in it and hands over to
/// TUTORIAL on the first frame.
/// </summary>
public enum GameStates {
  START,
  MAINMENU,
  TUTORIAL,
  SHOP,
  GUIDE,
  INGAME,
  BOSSFIGHT,
  GUIDEBOSS,
  GAMEOVER,
  GAME
}
