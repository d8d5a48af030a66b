/*
 * Colours are packed as 0x00BBGGRR with red in the lowest byte; for example, miColorOrange 0x80FF
 * has red 0xFF, green 0x80 and blue 0.
 */
namespace MapXLib
{
	public enum ColorConstants
	{
		miColorBlack = 0,
		miColorRed = 0xFF,
		miColorGreen = 0xFF00,
		miColorBlue = 0xFF0000,
		miColorMagenta = 0xFF00FF,
		miColorCyan = 0xFFFF00,
		miColorWhite = 0xFFFFFF,
		miColorLightGray = 0xC0C0C0,
		miColorDarkGray = 0x404040,
		miColorGray = 0x808080,
		miColorPaleYellow = 0xD0FFFF,
		miColorLightYellow = 0x80FFFF,
		miColorYellow = 0xFFFF,
		miColorLimeGreen = 0xC0DCC0,
		miColorTeal = 0x808040,
		miColorDarkGreen = 0x4000,
		miColorMaroon = 0x80,
		miColorPurple = 0x800080,
		miColorOrange = 0x80FF,
		miColorKhaki = 0x6B97A7,
		miColorOlive = 0x008080,
		miColorBrown = 0x404080,
		miColorNavy = 0x804000,
		/// <summary>
		/// The system-colour entries start at 0x80000000 for miColorScrollBars and rise by one to
		/// 0x80000018 for miColorInfoBackground. Their set high bit keeps them apart from every
		/// packed RGB value above, whose top byte is zero.
		/// </summary>
		miColorScrollBars = -2147483648,
		miColorDesktop = -2147483647,
		miColorActiveTitleBar = -2147483646,
		miColorInactiveTitleBar = -2147483645,
		miColorMenuBar = -2147483644,
		miColorWindowBackground = -2147483643,
		miColorWindowFrame = -2147483642,
		miColorMenuText = -2147483641,
		miColorWindowText = -2147483640,
		miColorTitleBarText = -2147483639,
		miColorActiveBorder = -2147483638,
		miColorInactiveBorder = -2147483637,
		miColorApplicationWorkspace = -2147483636,
		miColorHighlight = -2147483635,
		miColorHighlightText = -2147483634,
		miColorButtonFace = -2147483633,
		miColorButtonShadow = -2147483632,
		miColorGrayText = -2147483631,
		miColorButtonText = -2147483630,
		miColorInactiveCaptionText = -2147483629,
		miColor3DHighlight = -2147483628,
		miColor3DDarkShadow = -2147483627,
		miColor3DLight = -2147483626,
		miColorInfoText = -2147483625,
		miColorInfoBackground = -2147483624
	}
}
