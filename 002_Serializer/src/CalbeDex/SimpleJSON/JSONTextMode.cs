/*
 * Chooses between compact and indented JSON text output.
 */
namespace CalbeDex.SimpleJSON
{
    #region Enums 
	public enum JSONTextMode
	{
		Compact, 
		Indent, 
	}
    #endregion
}
