/*
 * Registers a studio add-in whose only command is the one that generates the publish permission
 * GSql script.
 */
using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Commands;
using VALRELIO.StudioAddin.Publish.Common;

namespace VALRELIO.StudioAddin.Publish.Addins
{
	[StudioAddin]
	public class AuthStudioAddin : StudioAddinBase
	{
		public override IStudioNodeCommand[] QueryCommands()
		{
			return new IStudioNodeCommand[] { new GenerateAuthGSqlCommand() };
		}
	}
}
