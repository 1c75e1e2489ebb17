/// <summary>
/// The game's sounds, played through SoundController.PlaySound.
/// </summary>
public enum soundsGame {
	die,
	shout,
	punch,
	touch,
	best,
	lose,
	hurt,
	transformSS,
	explosion,
	laugh
}
