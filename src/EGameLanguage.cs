// names are stored in the prefs and name the text tables
public enum EGameLanguage
{
	ENGLISH,
	FRENCH,
	GERMAN,
	SPANISH,
	CZECH,
	RUSSIAN,
	ITALIAN,
}
