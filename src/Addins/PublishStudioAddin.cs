using VALRELIO.Studio.Extensibility;
using VALRELIO.StudioAddin.Publish.Commands;

namespace VALRELIO.StudioAddin.Publish.Addins
{
    /// <summary>
    /// Adds the command that publishes the whole project or one business form to the studio.
    /// </summary>
    [StudioAddin]
    public class PublishStudioAddin : StudioAddinBase
    {
        public override IStudioNodeCommand[] QueryCommands()
        {
            return new IStudioNodeCommand[] { new PublishCommand() };
        }
    }
}
