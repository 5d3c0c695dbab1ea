/*
 * Translates a tk2d text mesh into Arabic at start and swaps its Rocko fonts for the matching
 * Tunisia fonts. Start forces the language to Arabic first, so the language check in the static
 * SetTranslatedText passes.
 */
using ArabicSupport;
using UnityEngine;

public class LocalizedTk2dTextMesh : MonoBehaviour 
{
	private tk2dTextMesh textMesh;

	// Use this for initialization
	void Start () 
	{
        	Language.SwitchLanguage(LanguageCode.AR);

		textMesh = GetComponent<tk2dTextMesh>();
		SetTranslatedText(textMesh);

	}

	public static void SetTranslatedText(tk2dTextMesh textMesh)
	{
		if(Language.CurrentLanguage() == LanguageCode.AR)
		{
			ArabicFixer.UseHinduNumbers();
			// The current text serves as the lookup key. The translation is reversed character by
			// character, and only then shaped by ArabicFixer.
			textMesh.text = ArabicFixer.Fix(Reverse(Language.Get(textMesh.text)));
			// Fonts with other names are kept; Commit rebuilds the mesh with the new font.
			if(textMesh.font.name == "RockoSmalldata")
			{
				textMesh.font = Resources.Load ("TunisiaSmalldata", typeof(tk2dFontData)) as tk2dFontData;
				textMesh.Commit();
			}

			else if(textMesh.font.name == "RockoMediumdata")
			{
				textMesh.font = Resources.Load ("TunisiaMediumdata", typeof(tk2dFontData)) as tk2dFontData;
				textMesh.Commit();
			}

			else if(textMesh.font.name == "RockoLargedata")
			{
				textMesh.font = Resources.Load ("TunisiaLargedata", typeof(tk2dFontData)) as tk2dFontData;
				textMesh.Commit();
			}
		}
	}


	public static string Reverse( string s )
	{
	     char[] charArray = s.ToCharArray();
		 System.Array.Reverse( charArray );
		 return new string( charArray );
	}
	

	// Update is called once per frame
	void Update () 
	{

	}
}
