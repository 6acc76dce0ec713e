/*
 * Three status bar options; Ignore is zero, the enum's default value.
 */
namespace ChartboostSDK {

	public enum CBStatusBarBehavior {
		Ignore,
		RespectButtons,
		Respect
	}
}
