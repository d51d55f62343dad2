using VALRELIO.StudioAddin.Publish.Commands;
using VALRELIO.Studio.Extensibility;

namespace VALRELIO.StudioAddin.Publish.Addins
{
    /// <summary>
    /// Adds only the GSql generation command for portal metadata to the studio.
    /// </summary>
    [StudioAddinAttribute]
    public class PortalStudioAddin : StudioAddinBase
    {
        public PortalStudioAddin()
        {
        }

        public override IStudioNodeCommand[] QueryCommands()
        {
            return new IStudioNodeCommand[] { new GeneratePortalGSqlCommand() };
        }
    }
}
