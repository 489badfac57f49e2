/*
 * Supplies the title and body fonts, and returns the one dyslexic font for both whenever the
 * static SettingsManager.Dyslexic flag is set.
 */
using UnityEngine;

public class FontManager : MonoBehaviour {

	[SerializeField] Font m_titleFont;
	[SerializeField] public Font m_dyslexicFont;
	[SerializeField] public Font m_writtenFont;

	public Font TitleFont
	{
		get 
		{
			if (SettingsManager.Dyslexic)
				return m_dyslexicFont;
			else
				return m_titleFont;
		}
	}
	public Font WrittenFont
	{
		get
		{
			if (SettingsManager.Dyslexic)
				return m_dyslexicFont;
			else
				return m_writtenFont;
		}
	}
}
