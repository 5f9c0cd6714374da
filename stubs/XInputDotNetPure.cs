/*
 * Stand-in for the XInputDotNetPure gamepad library: a device, so nothing rumbles; the last
 * vibration values set are kept for the host to read.
 */
namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two, Three, Four }

	public static class GamePad
	{
		public static float LeftMotor, RightMotor;

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			LeftMotor = leftMotor;
			RightMotor = rightMotor;
		}
	}
}
