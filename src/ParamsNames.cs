/*
 * String keys for named parameters, grouped by use: answer styling, base text, SCALE9 borders and
 * sizing, and plain text settings.
 */
using UnityEngine;

public class ParamsNames {
	public const string TEXTURE_PATH = "texturePath";
	
	/// <summary>
	/// Answer keys cover background, text color, size, font, word wrap, image size and scale
	/// factor.
	/// </summary>
	public const string ANSWER_BG = "answerbackground";
	public const string ANSWER_TEXTCOLOR = "answertextcolor";
	public const string ANSWER_TEXTSIZE = "answertextsize";
	public const string ANSWER_TEXTFONT = "answertextfont";
	public const string ANSWER_WORDWRAP = "answerwordwrap";
	public const string ANSWER_IMAGESIZE = "answerimagesize";
	public const string ANSWER_SCALEFACTOR = "answerscalefactor";
	
	public const string BASE_TEXTSIZE = "basetextsize";
	public const string BASE_WORDWRAP = "basewordwrap";
	public const string BASE_TEXTFONT = "basetextfont";
	
	/// <summary>
	/// The SCALE9 keys use short values without a prefix.
	/// </summary>
	public const string SCALE9_BORDER = "border";
	public const string SCALE9_BORDER_FACTOR = "borderfactor";
	public const string SCALE9_SIZE_FACTOR = "sizefactor";
	
	/// <summary>
	/// The plain text keys are unprefixed too.
	/// </summary>
	public const string TEXT_SIZE = "size";
	public const string TEXT_WORDWRAP = "wordwrap";
	public const string TEXT_FONT = "font";
}
