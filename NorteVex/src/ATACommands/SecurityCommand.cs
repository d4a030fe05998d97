/*
 * Declares an ATACommand subclass, left unsealed, with only an empty constructor and no
 * IssueCommand.
 */
using System.Diagnostics; //for debug
using NorteVexDirectIO;  //DLL
using NorteVex.Common;

namespace NorteVex.ATACommands
{
	public class SecurityCommand: ATACommand
	{
		/// <summary>
		/// Unlike the other commands' constructors, this one assigns no DirectIO, drive info or
		/// register list.
		/// </summary>
		public SecurityCommand()
		{
		
		}
	}
}
