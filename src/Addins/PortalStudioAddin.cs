/*
 * Studio add-in, marked by the StudioAddin attribute, whose QueryCommands returns a single new
 * command that generates portal GSql.
 */
using VALRELIO.StudioAddin.Publish.Commands;
using VALRELIO.Studio.Extensibility;

namespace VALRELIO.StudioAddin.Publish.Addins
{
    [StudioAddin]
    public class PortalStudioAddin : StudioAddinBase
    {
        public override IStudioNodeCommand[] QueryCommands()
        {
            return new IStudioNodeCommand[] { new GeneratePortalGSqlCommand() };
        }
    }
}
