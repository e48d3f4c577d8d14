using UnityEngine;

public partial class NPCDialog 
{
	/// <summary>
	/// Prepares a dialogue line before it is typed out: the comments between asterisks (actions,
	/// like "*Sigh*") are set in grey italics. A lone asterisk is left as it is.
	/// </summary>
	public virtual string TreatText(string text)
	{
		int	start	=text.IndexOf('*');
		while (start!=-1)
		{
			int	end	=text.IndexOf('*', start+1);
			if (end==-1) break;
			
			string	com	="<i><color=#b4b4b4>" +text.Substring(start, end-start+1) +"</color></i>";
			text	=text.Substring(0, start) +com +text.Substring(end+1);
			start	=text.IndexOf('*', start+com.Length);
		}
		return text;
	}
}
