/// <summary>
/// Camera state numbers compared with Camera_Script.cameraState. loadNextLevel_1 is the playing
/// (zoomed-in) state, in which the level's triggers react.
/// </summary>
public static class cameraStates {
	public const int loadNextLevel_1 = (int)Camera_Script.states.ZOOM_IN;
}
