/*
 * The names of the iTweenPath camera paths CameraTrailer can follow.
 */
public enum CinematicPaths
{
	TrailerPath
}
