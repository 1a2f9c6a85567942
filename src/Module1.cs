/*
 * Holds the two shared ProgID lists that the timer pass uses to skip add-ins already handled.
 */
using System.CodeDom;
using System.Collections;
using Microsoft.VisualBasic.CompilerServices;

namespace Add_in_fix
{
	[StandardModule]
	internal sealed class Module1
	{
		public static ArrayList stuffwedontchekagain = new ArrayList();

		public static ArrayList stuffwedontchekagain2 = new ArrayList();
	}
}
